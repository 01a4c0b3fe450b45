/*
 * Runs the game's own scripts outside the editor: each card sheet is loaded into a CardCollection
 * with one sprite per art file, and the three scenes are registered as builders. Each builder
 * creates the objects, sets their serialized fields by reflection and wires their events. Frames
 * are then stepped until no coroutine wait or scene load is pending. Press and Release turn a
 * swipe into mouse positions spread over frames. The read-only members report what the bars, texts
 * and markers hold, through the organs table that BuildGame refills each time the Game scene
 * opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game: imports the card sheets as the editor does, builds the "Game",
/// "GameOver" and "Win" scenes from the game's classes as Unity's scenes hold them, feeds the mouse
/// and shows the screen as text.
/// </summary>
public class Host
{
    /// <summary>
    /// Handed to every OrganUI and compared back in Colour. Color has no Equals of its own, so the
    /// default struct equality compares all four fields: only an exact copy of good, mid or bad is
    /// named, and inversion or any other colour reads as "".
    /// </summary>
    static readonly Color good = new Color(0.2f, 0.8f, 0.2f), mid = new Color(1, 0.6f, 0), bad = new Color(0.9f, 0.1f, 0.1f), inversion = new Color(0.6f, 0.2f, 0.9f);
    /// <summary>
    /// Full sizes that the readouts divide by. A bar 200 tall reads 100%, and the clock is full at
    /// 400 wide. cardX is where every press starts.
    /// </summary>
    const float barHeight = 200, clockWidth = 400, cardX = 400;

    /// <summary>
    /// The organs the scene shows, one OrganUI each, in screen order.
    /// </summary>
    public static readonly Organ[] Organs = { Organ.stomach, Organ.heart, Organ.liver, Organ.bones, Organ.brain };

    /// <summary>
    /// Imported once, in the constructor, and handed to each new GameManager, so a game opened
    /// after GameOver or Win gets the same collection objects again.
    /// </summary>
    readonly CardCollection deck, contextualDeck;
    /// <summary>
    /// May be null; it is called only after a newly opened scene has had its extra frame.
    /// </summary>
    readonly Action<Host> opened;
    /// <summary>
    /// Keeps each organ's UI pieces for the readers below. BuildGame clears and refills it because
    /// a scene load drops all of the previous scene's objects from the engine.
    /// </summary>
    readonly Dictionary<Organ, (Image bar, Text status, GameObject marker, Text number)> organs = new Dictionary<Organ, (Image, Text, GameObject, Text)>();
    /// <summary>
    /// Pieces of the current Game scene, replaced by every BuildGame; an end scene leaves them
    /// pointing at the last game's objects.
    /// </summary>
    AudioSource audio;
    Swiper swiper;
    Text cardText, answerText;
    Image cardImage, clock;
    GameObject leftChose, rightChose;

    /// <summary>
    /// Written by whichever builder ran, which is how Run notices that a frame loaded a scene.
    /// </summary>
    public string scene { get; private set; }

    /// <summary>
    /// Opens the "Game" scene; opened is called with each scene as it opens.
    /// </summary>
    public Host(string deckSheet, string contextualSheet, string art, Action<Host> opened = null)
    {
        this.opened = opened;
        deck = Import(deckSheet, art);
        contextualDeck = Import(contextualSheet, art);
        // The builders go into the shared SceneManager table before LoadScene, because the frame
        // that loads a pending scene looks its name up there; a later Host overwrites these
        // entries.
        SceneManager.scenes["Game"] = BuildGame;
        SceneManager.scenes["GameOver"] = () => BuildEnd("GameOver");
        SceneManager.scenes["Win"] = () => BuildEnd("Win");
        // LoadScene only marks "Game" as pending. The first frame of Run clears the engine's
        // objects and calls BuildGame.
        SceneManager.LoadScene("Game");
        Run();
    }

    /// <summary>
    /// Reads the sheet from disk and names one sprite after each file in art, without its
    /// extension, so art.png answers to the sheet's name "art". Load parses the cards, then
    /// CheckData reports problems through Debug.
    /// </summary>
    static CardCollection Import(string sheet, string art)
    {
        CardCollection asset = new CardCollection
        {
            csv = new TextAsset(File.ReadAllText(sheet)),
            sprites = Directory.GetFiles(art).Select(file => new Sprite { name = Path.GetFileNameWithoutExtension(file) }).ToList(),
            cards = new List<Card>(),
        };
        asset.Load();
        asset.CheckData();
        return asset;
    }

    /// <summary>
    /// The new GameObject adds itself to the engine's object list, so everything made here gets
    /// Start and Update from the next frame on.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Finds public or private instance fields of the runtime type, but not private fields declared
    /// in a base class. A name that is not found gives null, and Set or Get then throws
    /// NullReferenceException.
    /// </summary>
    static FieldInfo Field(object component, string field) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>
    /// Sets a serialized field, as the engine's serializer does from the scene.
    /// </summary>
    static void Set(object component, string field, object value) => Field(component, field).SetValue(component, value);

    /// <summary>
    /// Mostly used to fetch the event objects that AddComponent created, so listeners can be added
    /// to them.
    /// </summary>
    static T Get<T>(object component, string field) => (T)Field(component, field).GetValue(component);

    void BuildGame()
    {
        // BuildGame runs at the end of a frame, so every field and listener set here is in place
        // before the next frame calls Start.
        scene = "Game";
        organs.Clear();
        audio = Add<AudioSource>("Audio");
        cardText = Add<Text>("CardText");
        answerText = Add<Text>("AnswerText");
        cardImage = Add<Image>("CardImage");
        leftChose = new GameObject("LeftChose");
        rightChose = new GameObject("RightChose");
        swiper = Add<Swiper>("Card");
        Set(swiper, "img", cardImage.gameObject);
        Set(swiper, "imgLeftChose", leftChose);
        Set(swiper, "imgRightChose", rightChose);
        Set(swiper, "source", audio);
        Set(swiper, "newCard", new AudioClip { name = "newCard" });
        Set(swiper, "result", new AudioClip { name = "result" });

        OrganManager organManager = Add<OrganManager>("Organs");
        List<OrganUI> organsUI = new List<OrganUI>();
        foreach (Organ organ in Organs)
        {
            OrganUI organUI = Add<OrganUI>(organ.ToString());
            organUI.type = organ;
            Image bar = Add<Image>(organ + "Life");
            bar.rectTransform.sizeDelta = new Vector2(20, barHeight);
            Text status = Add<Text>(organ + "Status");
            GameObject marker = new GameObject(organ + "Impact");
            Text number = Add<Text>(organ + "ImpactText");
            // These start hidden, so Status reads "" and Preview reads "none" until the scene
            // shows them.
            foreach (GameObject hidden in new[] { status.gameObject, marker, number.gameObject }) hidden.SetActive(false);
            Set(organUI, "lifeUI", bar);
            Set(organUI, "imgOrgan", new GameObject(organ + "Image").transform);
            Set(organUI, "textStatus", status);
            Set(organUI, "impactPoint", marker);
            Set(organUI, "impactTxt", number);
            Set(organUI, "good", good);
            Set(organUI, "mid", mid);
            Set(organUI, "bad", bad);
            Set(organUI, "inversion", inversion);
            Set(organUI, "source", audio);
            Set(organUI, "damage", new AudioClip { name = "damage" });
            Set(organUI, "heal", new AudioClip { name = "heal" });
            // Every organ's death goes to the one OrganManager, which also receives the finished
            // list of OrganUIs in Organs order.
            Get<OrganEvent>(organUI, "organDead").AddListener(organManager.OrganDead);
            organsUI.Add(organUI);
            organs[organ] = (bar, status, marker, number);
        }
        Set(organManager, "organsUI", organsUI);

        TimeManager timeManager = Add<TimeManager>("Time");
        clock = Add<Image>("Clock");
        clock.rectTransform.sizeDelta = new Vector2(clockWidth, 20);
        Set(timeManager, "greenTime", clock.rectTransform);
        // 72 is the whole that Screen prints the clock against.
        Set(timeManager, "timeMax", 72);

        CardInjector injector = Add<CardInjector>("CardInjector");
        GameManager gameManager = Add<GameManager>("GameManager");
        Set(gameManager, "collection", deck);
        Set(gameManager, "contextualCollection", contextualDeck);

        // Listeners run in the order they were added, so on each dealt card the injector is called
        // before the swiper resets to the card image.
        CardEvent nextCard = Get<CardEvent>(gameManager, "nextCard");
        nextCard.AddListener(injector.InitInjectCard);
        nextCard.AddListener(card => swiper.ResetToCardImg());
        Get<StringEvent>(injector, "cardDescription").AddListener(text => cardText.text = text);
        Get<SpriteEvent>(injector, "cardImage").AddListener(sprite => cardImage.sprite = sprite);
        Get<StringEvent>(injector, "answerDescription").AddListener(text => answerText.text = text);
        Get<ResultEvent>(injector, "resultInsight").AddListener(organManager.SetInsightOrgan);
        Get<CardEvent>(injector, "speedCardResultInsight").AddListener(organManager.SetInsightOrgan);
        Get<UnityEvent>(injector, "hideInsight").AddListener(organManager.HideInsight);
        // A result's description replaces the card text first, and the swiper then switches to its
        // result view.
        StringEvent resultDescription = Get<StringEvent>(injector, "nextAnswerResultDescription");
        resultDescription.AddListener(text => cardText.text = text);
        resultDescription.AddListener(text => swiper.ResetToResultImg());
        Get<SpriteEvent>(injector, "nextAnswerResultImage").AddListener(sprite => cardImage.sprite = sprite);
        // Applying a result updates the organs, then the clock, then hides the swiper, in that
        // order.
        ResultEvent resultToApply = Get<ResultEvent>(injector, "resultToApply");
        resultToApply.AddListener(organManager.UpdateOrgan);
        resultToApply.AddListener(timeManager.UpdateTime);
        resultToApply.AddListener(result => swiper.Hide());
        Get<UnityEvent>(injector, "nextCard").AddListener(gameManager.NextCard);

        Get<UnityEvent>(swiper, "displayLeftAnswer").AddListener(injector.InjectLeftAnswer);
        Get<UnityEvent>(swiper, "displayRightAnswer").AddListener(injector.InjectRightAnswer);
        UnityEvent comebackToNeutral = Get<UnityEvent>(swiper, "comebackToNeutral");
        comebackToNeutral.AddListener(injector.HideInsight);
        comebackToNeutral.AddListener(() => answerText.text = "");
        Get<UnityEvent>(swiper, "validateLeft").AddListener(injector.InjectLeftAnswerResult);
        Get<UnityEvent>(swiper, "validateRight").AddListener(injector.InjectRightAnswerResult);

        // Closes the loop: once the organs report an update, the injector goes on, and its
        // nextCard event reaches GameManager.NextCard, which was wired above.
        Get<UnityEvent>(organManager, "organsUpdated").AddListener(injector.ResulApplied);
        Get<UnityEvent>(organManager, "endGame").AddListener(gameManager.GameOver);
        Get<UnityEvent>(timeManager, "blazingManOver").AddListener(gameManager.Win);
    }

    /// <summary>
    /// An end scene shows its name and, after a few seconds, loads a new game.
    /// </summary>
    void BuildEnd(string name)
    {
        // The end scene keeps nothing of the game. Run goes on stepping frames while the Waiter's
        // coroutine is pending (Engine.Busy), so a Release that ends a game returns only after the
        // new Game has opened.
        scene = name;
        Add<Text>("Title").text = name;
        Waiter waiter = Add<Waiter>("Waiter");
        Set(waiter, "waitOnStart", true);
        Set(waiter, "secondWait", 3f);
        SceneLoader sceneLoader = Add<SceneLoader>("SceneLoader");
        Get<UnityEvent>(waiter, "waitOver").AddListener(() => sceneLoader.Load("Game"));
    }

    /// <summary>
    /// Presses on the card and moves the mouse by travel pixels (negative is to the left) over a few frames.
    /// </summary>
    public void Press(float travel)
    {
        // Every press starts at the same point and reaches its full travel on the fifth frame; a
        // travel of 60 moves to 412, 424, 436, 448, then 460.
        Input.mousePosition = new Vector3(cardX, 300, 0);
        swiper.StartClick();
        for (int step = 1; step <= 5; step++)
        {
            Input.mousePosition = new Vector3(cardX + travel * step / 5, 300, 0);
            Engine.Frame();
        }
    }

    /// <summary>
    /// Releases the card and runs frames until every wait is over; true when the last frames
    /// opened a scene, which was then shown.
    /// </summary>
    public bool Release()
    {
        swiper.StopClick();
        return Run();
    }

    bool Run()
    {
        // The do-while steps at least one frame even when nothing is busy. shown is overwritten on
        // each pass, so the result tells only whether the last pass opened a scene: after GameOver
        // and then Game open in one Release, it is true.
        bool shown = false;
        do
        {
            string before = scene;
            Engine.Frame();
            // A scene that opened runs one more frame, for its Start, before it is shown.
            shown = scene != before;
            if (shown)
            {
                Engine.Frame();
                opened?.Invoke(this);
            }
        } while (Engine.Busy);
        return shown;
    }

    /// <summary>
    /// Height as a rounded percentage of barHeight; a bar 118 tall gives 59.
    /// </summary>
    public int Bar(Organ organ) => (int)Math.Round(organs[organ].bar.rectTransform.sizeDelta.y * 100 / barHeight);

    public string Colour(Organ organ)
    {
        Color color = organs[organ].bar.color;
        return color.Equals(good) ? "good" : color.Equals(mid) ? "mid" : color.Equals(bad) ? "bad" : "";
    }

    /// <summary>
    /// A hidden status reads "" even if its text is still set.
    /// </summary>
    public string Status(Organ organ) => organs[organ].status.gameObject.activeSelf ? organs[organ].status.text : "";

    /// <summary>
    /// The organ's preview: "marker", the summed number, or "none".
    /// </summary>
    public string Preview(Organ organ)
    {
        var (_, _, marker, number) = organs[organ];
        return marker.activeSelf ? "marker" : number.gameObject.activeSelf ? number.text : "none";
    }

    /// <summary>
    /// A card with no sprite shows empty brackets. A hidden card image hides the card text too.
    /// </summary>
    public string Card => cardImage.gameObject.activeSelf ? $"{cardText.text} [{cardImage.sprite?.name}]" : "(hidden)";

    public string Answer => answerText.text;

    /// <summary>
    /// Left is checked first, so it wins if both highlights are active.
    /// </summary>
    public string Highlight => leftChose.activeSelf ? "left" : rightChose.activeSelf ? "right" : "none";

    /// <summary>
    /// Width as a rounded percentage of clockWidth; 32 wide gives 8.
    /// </summary>
    public int Clock => (int)Math.Round(clock.rectTransform.sizeDelta.x * 100 / clockWidth);

    /// <summary>
    /// The screen as text; the sounds are those played since the last screen.
    /// </summary>
    public string Screen()
    {
        // End scenes print only their title line. The sound record is emptied after printing, so
        // each clip appears on one screen only.
        StringBuilder screen = new StringBuilder($"===== {scene} =====\n");
        if (scene != "Game") return screen.ToString();
        screen.AppendLine($"card:      {Card}");
        screen.AppendLine($"answer:    {Answer}");
        screen.AppendLine($"highlight: {Highlight}");
        foreach (Organ organ in organs.Keys)
            screen.AppendLine($"{organ,-8} {Bar(organ),3}% {Colour(organ),-4} status: {Status(organ),-7} preview: {Preview(organ)}");
        screen.AppendLine($"clock:     {Clock}% of 72 hours");
        screen.AppendLine($"sounds:    {string.Join(", ", audio.played.Select(clip => clip.name))}");
        audio.played.Clear();
        return screen.ToString();
    }
}
