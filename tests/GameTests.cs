/*
 * Each test writes a temporary folder holding one empty art file, a main sheet made of Header plus
 * the given cards, and a fixed contextual sheet. It opens a Host on these files and records the
 * name of each scene the Host shows. The contextual card i1 is dealt first, so each game takes one
 * swipe past it before the card under test appears. Every release steps frames until all waits are
 * over, so the assertions read a settled screen.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Plays small sheets through the scene as the start builds it; a main deck of one card makes the deal certain.
/// </summary>
public class GameTests
{
    // The mouse moving right tilts the card to Swiper's left side (a negative angle), and left to its right side.
    const float Left = 60, Right = -60;

    /// <summary>
    /// xUnit makes a new instance for each test, so this list starts empty every time.
    /// </summary>
    readonly List<string> opened = new List<string>();

    static readonly string Header = "deck\n\n\n\n\t\t\t" + string.Concat(Enumerable.Repeat("\t\t\t\t\t\tstomach\theart\tliver\tbones\tbrain\t", 4)) + "\n";

    /// <summary>
    /// An answer named text, with "text result" as its result; impacts are five comma-separated
    /// values for stomach, heart, liver, bones and brain.
    /// </summary>
    static string A(string text, string impacts, int hours = 1, string status = "", string organ = "") =>
        $"{text}\t{text} result\tart\t{hours}\t{status}\t{organ}\t{impacts.Replace(',', '\t')}";

    /// <summary>
    /// Every card and result uses art, the sprite made from art.png, which is why cards read
    /// "[art]".
    /// </summary>
    static string Card(string id, params string[] answers) => $"{id}\t{id} card\tart\t" + string.Join("\t", answers);

    Host Play(string card)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(folder, "art"));
        File.WriteAllText(Path.Combine(folder, "art", "art.png"), "");
        File.WriteAllText(Path.Combine(folder, "main.tsv"), Header + card);
        // Either side of i1 costs 50 stomach and 10 hours, yet the tests still read stomach 100
        // and clock 0 after passing it.
        File.WriteAllText(Path.Combine(folder, "contextual.tsv"), Header + Card("i1", A("go", "-50,,,,", 10), A("stay", "-50,,,,", 10)));
        return new Host(Path.Combine(folder, "main.tsv"), Path.Combine(folder, "contextual.tsv"), Path.Combine(folder, "art"), host => opened.Add(host.scene));
    }

    static void Swipe(Host host, float travel, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            host.Press(travel);
            host.Release();
        }
    }

    [Fact]
    public void Deal_OpensWithTheContextualCardThenDealsFromTheMainDeck()
    {
        Host host = Play(Card("c1", A("l", "1,,,,"), A("r", "1,,,,")));
        Assert.Equal("i1 card [art]", host.Card);
        Swipe(host, Left);
        Assert.Equal("c1 card [art]", host.Card);
    }

    [Fact]
    public void Swipe_ConfirmsASideOnlyPastFortyFiveDegrees()
    {
        Host host = Play(Card("c1", A("l", "1,,,,"), A("r", "1,,,,")));
        // A 30-pixel tilt already shows the left answer "go", but it neither highlights nor
        // confirms it; the release brings back the card with no answer.
        host.Press(30);
        Assert.Equal(("go", "none"), (host.Answer, host.Highlight));
        host.Release();
        Assert.Equal(("i1 card [art]", "", "none"), (host.Card, host.Answer, host.Highlight));

        Swipe(host, Left);
        // After l's result is shown, stomach still reads 100; the result applies only on the
        // following swipe.
        host.Press(Right);
        Assert.Equal(("r", "right"), (host.Answer, host.Highlight));
        host.Release();
        Assert.Equal("r result [art]", host.Card);
        host.Press(Left);
        Assert.Equal("left", host.Highlight);
    }

    [Fact]
    public void Preview_MarksTouchedOrgansAndFollowsClairvoyanceAndBlind()
    {
        // r sets blind on the brain. After r is applied, every organ's preview reads none, not
        // only the brain's.
        Host choice = Play(Card("c1", A("l", "-10,5,,,"), A("r", ",,,,-5", 1, "blind", "brain")));
        Swipe(choice, Left);
        choice.Press(Left);
        Assert.Equal(new[] { "marker", "marker", "none", "none", "none" }, Previews(choice));
        choice.Release();
        Swipe(choice, Right, 3);
        choice.Press(Left);
        Assert.Equal(new[] { "none", "none", "none", "none", "none" }, Previews(choice));

        // The speed card's press marks stomach and bones, which a and b touch, and brain, where c
        // sets clairvoyance. Once c is applied, the next press shows sums: stomach −10 + −5 = −15,
        // bones −5, while brain keeps its marker.
        Host speed = Play(Card("s1", A("a", "-10,,,,"), A("b", ",,,-5,"), A("c", "-5,,,,", 1, "clairvoyance", "brain")));
        Swipe(speed, Left);
        speed.Press(Right);
        Assert.Equal(new[] { "marker", "none", "none", "marker", "marker" }, Previews(speed));
        speed.Release();
        Swipe(speed, Right, 3);
        speed.Press(Right);
        Assert.Equal(new[] { "-15", "none", "none", "-5", "marker" }, Previews(speed));
    }

    static string[] Previews(Host host) =>
        Host.Organs.Select(host.Preview).ToArray();

    [Fact]
    public void Choose_ShowsThenAppliesChoiceAndSpeedResults()
    {
        // Six hours gives the clock 8: 6 × 100 / 72 = 8.3, rounded to 8. The result shows first
        // and applies on the next swipe.
        Host choice = Play(Card("c1", A("l", "-10,,,,", 6), A("r", "1,,,,")));
        Swipe(choice, Left);
        Assert.Equal(("c1 card [art]", 100, 0), (choice.Card, choice.Bar(Organ.stomach), choice.Clock));
        Swipe(choice, Left);
        Assert.Equal(("l result [art]", 100), (choice.Card, choice.Bar(Organ.stomach)));
        Swipe(choice, Left);
        Assert.Equal(("c1 card [art]", 90, 8), (choice.Card, choice.Bar(Organ.stomach), choice.Clock));

        // Here the speed answers a, b and c apply in turn whatever the side: stomach 100 − 10 − 20
        // − 30 = 40.
        Host speed = Play(Card("s1", A("a", "-10,,,,"), A("b", "-20,,,,"), A("c", "-30,,,,")));
        Swipe(speed, Left, 2);
        Assert.Equal(("a result [art]", 100), (speed.Card, speed.Bar(Organ.stomach)));
        Swipe(speed, Right);
        Assert.Equal(("b result [art]", 90), (speed.Card, speed.Bar(Organ.stomach)));
        Swipe(speed, Left, 2);
        Assert.Equal(("s1 card [art]", 40), (speed.Card, speed.Bar(Organ.stomach)));
    }

    [Theory]
    [InlineData("reduction", "+50%", 55)]
    [InlineData("immunity", "+100%", 60)]
    [InlineData("sensibility", "-100%", 40)]
    [InlineData("inversion", "SWITCH", 70)]
    public void Apply_StatusChangesOnlyTheNextImpactOnItsOrgan(string status, string shown, int afterNext)
    {
        // a leaves stomach at 60. b's −10 then becomes −5 (55), 0 (60), −20 (40) or +10 (70),
        // depending on the status. Heart takes its −10 as usual, and c's −10 is plain again.
        Host host = Play(Card("s1", A("a", "-40,,,,", 1, status, "stomach"), A("b", "-10,-10,,,"), A("c", "-10,,,,")));
        Swipe(host, Left, 3);
        Assert.Equal((shown, 60), (host.Status(Organ.stomach), host.Bar(Organ.stomach)));
        Swipe(host, Left);
        Assert.Equal(("", afterNext, 90), (host.Status(Organ.stomach), host.Bar(Organ.stomach), host.Bar(Organ.heart)));
        Swipe(host, Left);
        Assert.Equal(afterNext - 10, host.Bar(Organ.stomach));
    }

    [Fact]
    public void Apply_ClampsLifeAndColoursTheBar()
    {
        // Stomach 120 is clamped to 100. The bands read good down to 60, mid from 59 to 40 and bad
        // from 39. Brain 39 − 100 then reads 0.
        Host host = Play(Card("s1", A("a", "20,-40,-41,-60,-61"), A("b", ",,,,-100"), A("c", "1,,,,")));
        Swipe(host, Left, 3);
        Assert.Equal(new[] { "100 good", "60 good", "59 mid", "40 mid", "39 bad" }, Host.Organs.Select(o => $"{host.Bar(o)} {host.Colour(o)}"));
        Swipe(host, Left);
        Assert.Equal(0, host.Bar(Organ.brain));
    }

    [Fact]
    public void Lose_AnOrganAtZeroLoadsGameOverThenANewGame()
    {
        // Heart 100 − 150 ends the game. After GameOver's wait, a fresh Game deals i1 again with
        // heart at 100.
        Host host = Play(Card("c1", A("l", ",-150,,,"), A("r", "1,,,,")));
        Swipe(host, Left, 3);
        Assert.Equal(new[] { "Game", "GameOver", "Game" }, opened);
        Assert.Equal(("i1 card [art]", 100), (host.Card, host.Bar(Organ.heart)));
    }

    [Fact]
    public void Win_SeventyTwoHoursLoadWin()
    {
        // One 40-hour answer stands at 55%; a second brings the total past 72.
        Host host = Play(Card("c1", A("l", "1,,,,", 40), A("r", "1,,,,")));
        Swipe(host, Left, 3);
        Assert.Equal(55, host.Clock);
        Swipe(host, Left, 2);
        Assert.Equal(new[] { "Game", "Win", "Game" }, opened);
    }
}
