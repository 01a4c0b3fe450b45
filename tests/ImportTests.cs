/*
 * Loads hand-written sheets through CardCollection with two sprites, cup and sun, then checks the
 * parsed cards and what CheckData logs. The assembly attribute turns off parallel runs for every
 * test class here. This matters because the engine, the scene table and Input are static and are
 * rebuilt by each Host in GameTests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ImportTests
{
    // Line 5 names the organ above each impact column; the fourth answer's columns are in another order.
    const string Header = "main\n\n\n\n\t\t\t\t\t\t\t\t\tstomach\theart\tliver\tbones\tbrain\t\t\t\t\t\t\tstomach\theart\tliver\tbones\tbrain"
        + "\t\t\t\t\t\t\tstomach\theart\tliver\tbones\tbrain\t\t\t\t\t\t\tbrain\tspleen\tstomach\theart\tliver\n";

    /// <summary>
    /// CheckData is left out here, so that one test can capture its log separately.
    /// </summary>
    static CardCollection Load(string cards)
    {
        CardCollection collection = new CardCollection
        {
            csv = new TextAsset(Header + cards),
            sprites = new List<Sprite> { new Sprite { name = "cup" }, new Sprite { name = "sun" } },
            cards = new List<Card>(),
        };
        collection.Load();
        return collection;
    }

    [Fact]
    public void Load_ReadsCardsAnswersResultsAndImpactsUnderTheirOrgans()
    {
        // In c1, Yes has −10 under stomach and 5 under brain, and No has 3 under heart. Empty
        // cells give no impact, and an empty status gives none with Organ.none. s1's art "none"
        // matches no sprite, so its img stays null. Its answer d puts −7, 8 and 9 under brain,
        // heart and liver, following that answer's column order.
        string sheet =
            "c1\tA drink?\tcup\tYes\tGulp\tsun\t6\treduction\tliver\t-10\t\t\t\t5\tNo\tThirsty\tcup\t-2\t\t\t\t3\t\t\t\n"
            + "s1\tRun!\tnone\ta\tra\tsun\t1\t\t\t1\t\t\t\t\tb\trb\tsun\t2\t\t\t\t2\t\t\t\tc\trc\tsun\t3\t\t\t\t\t3\t\t"
            + "\td\trd\tcup\t4\tblind\tbrain\t-7\t\t\t8\t9";
        CardCollection collection = Load(sheet);

        Assert.Equal(new[] { "c1", "s1" }, collection.cards.ConvertAll(c => c.id));
        Card choice = collection.cards[0];
        Assert.Equal("A drink?", choice.description);
        Assert.Equal("cup", choice.img.name);
        Assert.Equal(new[] { "Yes", "No" }, choice.answers.ConvertAll(a => a.description));
        Result yes = choice.answers[0].result;
        Assert.Equal(("Gulp", "sun", 6, StatusType.reduction, Organ.liver), (yes.description, yes.img.name, yes.hour, yes.status.type, yes.status.organ));
        Assert.Equal(new[] { (Organ.stomach, -10), (Organ.brain, 5) }, yes.impacts.ConvertAll(i => (i.organ, i.value)));
        Result no = choice.answers[1].result;
        Assert.Equal((-2, StatusType.none, Organ.none), (no.hour, no.status.type, no.status.organ));
        Assert.Equal(new[] { (Organ.heart, 3) }, no.impacts.ConvertAll(i => (i.organ, i.value)));

        Card speed = collection.cards[1];
        Assert.Null(speed.img);
        Assert.Equal(new[] { "a", "b", "c", "d" }, speed.answers.ConvertAll(a => a.description));
        Assert.Equal(new[] { Organ.liver }, speed.answers[2].result.impacts.ConvertAll(i => i.organ));
        Result d = speed.answers[3].result;
        Assert.Equal(("rd", "cup", 4, StatusType.blind, Organ.brain), (d.description, d.img.name, d.hour, d.status.type, d.status.organ));
        Assert.Equal(new[] { (Organ.brain, -7), (Organ.heart, 8), (Organ.liver, 9) }, d.impacts.ConvertAll(i => (i.organ, i.value)));

        // A sheet saved with a last line break loads the same cards.
        Assert.Equal(new[] { "c1", "s1" }, Load(sheet + "\r\n").cards.ConvertAll(c => c.id));
    }

    [Fact]
    public void CheckData_LogsResultsWithoutImageAndImpactsOnNoOrgan()
    {
        // c1 logs nothing. In c2, Yes names the art "lost", which no sprite has. The third
        // answer's columns are blank, so Four is counted as answer[2]. Four's 2 falls under
        // spleen, which is no organ, and is logged as an impact on none.
        CardCollection collection = Load(
            "c1\tFine\tcup\tYes\tGulp\tsun\t1\t\t\t1\t\t\t\t\tNo\tThirsty\tcup\t1\t\t\t\t\t\t\t\n"
            + "c2\tBroken\tcup\tYes\tGulp\tlost\t1\t\t\t\t\t\t\t\tNo\tThirsty\tcup\t1\t\t\t\t\t\t\t\t"
            + "\t\t\t\t\t\t\t\t\t\t\tFour\tHurts\tsun\t1\t\t\t\t2\t\t\t");
        StringWriter log = new StringWriter();
        TextWriter error = Console.Error;
        // Debug writes to Console.Error, so swapping the writer captures the log; the finally
        // block restores the writer even if CheckData throws.
        Console.SetError(log);
        try { collection.CheckData(); }
        finally { Console.SetError(error); }

        string[] errors = log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(2, errors.Length);
        Assert.Contains("[c2:Yes] --> result has no img", errors[0]);
        Assert.Contains("[c2:answer[2]:result.impact[0]] --> impact is none", errors[1]);
    }
}
