// Plays the Unity player's part: builds the Boot and Game scenes as the inspector would, starts the game
// and passes the commands typed on standard input on to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using common;
using Dranovex;
using Obberel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Main starts the Boot scene, then feeds each line of standard input to Command until input
    /// ends or Command returns false. An exception from a command is printed as its innermost
    /// message and the loop goes on, so one bad line does not end the session.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Command(line))
                    return;
            }
            catch (Exception e)
            {
                // GetBaseException unwraps the TargetInvocationException that MethodInfo.Invoke in
                // Call puts around a script's own exception, so the script's message is the one
                // shown.
                Console.WriteLine(e.GetBaseException().Message);
            }
        }
    }

    // Options: --lang NAME (the system language), --screen WxH.
    public static void Start(params string[] args)
    {
        // These defaults hold unless an option overrides them. 1136x640 equals the Game canvas's
        // reference resolution, so UIModule's width comes out as 640 * 1136 / 640 = 1136.
        Application.systemLanguage = SystemLanguage.English;
        Screen.width = 1136;
        Screen.height = 640;
        // Options are read in pairs. A last option with no value fails i + 1 < args.Length and is
        // skipped, and an unknown option is ignored together with its value.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--lang")
                Application.systemLanguage = Enum.Parse<SystemLanguage>(args[i + 1]);
            else if (args[i] == "--screen")
            {
                // For example "800x600" splits into "800" and "600". A value without an x leaves
                // size[1] out of range and throws.
                string[] size = args[i + 1].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
        }
        // Both scenes must be registered before Host.Start, which loads Boot at once. SetUpGame is
        // Game's second callback, so it runs after the Game objects' Awake.
        Host.Register("Boot", BuildBoot);
        Host.Register("Game", BuildGame, SetUpGame);
        // Each load is printed with the simulated clock, which Host.Start resets to 0.
        Host.onLoad = scene => Console.WriteLine($"scene {scene} at {Time.realtimeSinceStartup:0.00} s");
        Host.Start("Boot");
    }

    // Runs one command; false once the player quits.
    public static bool Command(string line)
    {
        // For example "drag Canvas/ShopView/Scroll -300" gives the command, a path and a value.
        // RemoveEmptyEntries folds repeated spaces, and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        // The second word is always looked up as an object path. Only wait takes a number there,
        // so its failed lookup is the one not reported.
        GameObject go = words.Length > 1 ? Host.Find(words[1]) : null;
        if (words.Length > 1 && go == null && words[0] != "wait")
        {
            Console.WriteLine($"no {words[1]}");
            return true;
        }
        switch (words[0])
        {
            case "tap":
            case "drag":
                // Tap and Drag return whether any handler on the object or its parents took the
                // event, which picks between the two messages below.
                if (!go.activeInHierarchy)
                    Console.WriteLine($"{words[1]} is hidden");
                else if (words[0] == "tap" ? Host.Tap(go) : Host.Drag(go, float.Parse(words[2], CultureInfo.InvariantCulture)))
                    Console.WriteLine($"{words[0]} {words[1]}");
                else
                    Console.WriteLine($"nothing on {words[1]} takes a {words[0]}");
                break;
            case "wait":
                // Frames run at 1/60 s until that much simulated time has passed, so "wait 2.5"
                // runs about 150 frames and any coroutines, loads and tweens move with them.
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                Console.WriteLine($"time {Time.realtimeSinceStartup:0.00} s");
                break;
            case "call":
                // words[2] is the method name; the rest are its arguments. A call line without a
                // method name throws, and Main prints the error.
                Call(go, words[2], words.Skip(3).ToArray());
                break;
            case "show":
                Show(go.transform, "");
                break;
            case "pause":
            case "resume":
                // Both commands send OnApplicationPause, with true for pause and false for resume.
                Host.Broadcast("OnApplicationPause", words[0] == "pause");
                break;
            case "quit":
                // Scripts get OnApplicationQuit before Command returns false and Main ends.
                Host.Broadcast("OnApplicationQuit");
                return false;
            default:
                Console.WriteLine("unknown command");
                break;
        }
        return true;
    }

    /// <summary>
    /// Call looks at the object's scripts in component order. It takes the first public method with
    /// that name and that many parameters, converts each word with Arg and invokes it. Among
    /// same-count overloads, whichever GetMethods lists first wins.
    /// </summary>
    static void Call(GameObject go, string method, string[] args)
    {
        foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo info = m.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (info == null)
                continue;
            object result = info.Invoke(m, info.GetParameters().Select((p, i) => Arg(args[i], p.ParameterType)).ToArray());
            // A void method prints "done". Otherwise the result is printed through interpolation,
            // so a null result shows as nothing.
            Console.WriteLine(info.ReturnType == typeof(void) ? $"{method} done" : $"{method} gave {result}");
            return;
        }
        Console.WriteLine($"nothing on {go.name} has {method} with {args.Length} arguments");
    }

    static object Arg(string arg, Type type)
    {
        // A typed word cannot be empty, so the two characters "" stand for the empty string.
        if (type == typeof(string))
            return arg == "\"\"" ? "" : arg;
        if (type == typeof(Vector3))
        {
            // A Vector3 is written as x,y,z with a dot for decimals, for example "1.5,0,-2". Fewer
            // than three numbers throws.
            float[] f = arg.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(f[0], f[1], f[2]);
        }
        // A component parameter takes an object path and gets that object's component of the
        // parameter's type. It is null when either the object or the component is missing.
        if (typeof(Component).IsAssignableFrom(type))
            return Host.Find(arg)?.GetComponent(type);
        // Other types go through Convert.ChangeType, for example "3" to int or "true" to bool.
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static void Show(Transform t, string indent)
    {
        // The cast expects every object in the tree to have a RectTransform. Any other Transform
        // throws, and Main prints the error.
        RectTransform rt = (RectTransform)t;
        string line = $"{indent}{t.gameObject.name}{(t.gameObject.activeSelf ? "" : " (hidden)")} at {rt.anchoredPosition3D}";
        // Size is printed only when it is non-zero, which keeps the lines for plain containers
        // short.
        if (rt.sizeDelta.x != 0 || rt.sizeDelta.y != 0)
            line += $" size {rt.sizeDelta}";
        // Each component adds at most one part to the line. An AudioSource without a clip adds
        // nothing.
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            if (c is Text text)
                line += $" text \"{text.text}\"";
            else if (c is Image image)
                line += $" colour {image.color} fill {image.fillAmount:0.##}" + (image.sprite != null ? $" sprite {image.sprite.name}" : "");
            else if (c is CanvasGroup group)
                line += $" alpha {group.alpha:0.##}";
            else if (c is CanvasScaler scaler)
                line += $" reference {scaler.referenceResolution}";
            else if (c is AudioSource source && source.clip != null)
                line += $" sound {source.clip.name}{(source.mute ? " muted" : "")}";
        }
        Console.WriteLine(line);
        // Children print depth-first, each level indented two more spaces than its parent.
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), indent + "  ");
    }

    static GameObject Go(string name, Component parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale instead of its
        // world placement. A null parent leaves it at the scene root.
        go.transform.SetParent(parent?.transform, false);
        // Objects built inactive are panels that start hidden until a button shows them.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Add creates the object and the one component the caller needs, under the given parent.
    /// </summary>
    static T Add<T>(string name, Component parent = null, bool active = true) where T : Component, new() => Go(name, parent, active).AddComponent<T>();

    /// <summary>
    /// The listener is added, not assigned, so a button keeps any other listeners it is given.
    /// </summary>
    static Button Btn(string name, Component parent, UnityAction onClick)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    static RectTransform Rect(string name, Component parent) => Go(name, parent).GetComponent<RectTransform>();

    // As the inspector sets a private [SerializeField] field.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Builds Boot as the inspector would. The canvas carries the background, the logo and a hidden
    /// notification, and an inactive MessageBackground under a UI root holds the message image.
    /// LoadScene's private fields are then filled by Set.
    /// </summary>
    static void BuildBoot()
    {
        Transform canvas = Go("Canvas").transform;
        canvas.gameObject.AddComponent<CanvasScaler>();
        canvas.gameObject.AddComponent<ResizeLogoNotification>();
        Add<Image>("BG", canvas);
        Add<Image>("Logo", canvas);
        Add<Image>("Notification", canvas, false);
        Add<Image>("Message", Go("MessageBackground", Go("UI").transform, false).transform);
        Add<AppLoggerBehaviour>("AppLogger");
        LoadScene load = Add<LoadScene>("LoadScene");
        // Field names must match LoadScene's private fields exactly. A misspelled name makes
        // GetField return null and SetValue throw.
        Set(load, "sceneName", "Game");
        Set(load, "uiCanvasTran", canvas);
        Set(load, "isShowNotification", true);
        Set(load, "showNotificationTime", 2f);
        Set(load, "messageSprite", Resources.Load<Sprite>("Message"));
    }

    /// <summary>
    /// Builds Game with one GameManager object carrying the shared scripts. Their static instance
    /// fields are set only in Awake, after this builder has run, so references here are wired
    /// directly on the components.
    /// </summary>
    static void BuildGame()
    {
        GameObject manager = Go("GameManager");
        GameManager game = manager.AddComponent<GameManager>();
        // Music and effects use separate AudioSources, so muting one leaves the other playing.
        AudioController audio = game.audioController = manager.AddComponent<AudioController>();
        audio.musicSource = manager.AddComponent<AudioSource>();
        audio.musicSource.clip = new AudioClip { name = "music" };
        audio.musicSource.loop = true;
        audio.effectSource = manager.AddComponent<AudioSource>();
        game.setting = manager.AddComponent<GameSetting>();
        game.setting.myCoin = 500;
        game.setting.winAudio = new AudioClip { name = "win" };
        game.setting.countAudio = new AudioClip { name = "count" };
        game.gamePool = Add<GamePool>("Pool", manager.transform);
        manager.AddComponent<DataManager>();
        manager.AddComponent<AppLoaderModule>();
        // The mission list puts Game first, so getMissionNumberByName("Game") gives 1 and "Level3"
        // gives 3.
        manager.AddComponent<SceneSetting>().missionScenes = new List<string> { "Game", "Level2", "Level3" };
        // Prices double per level and the last level's price is 0. For Attack, five values give
        // prices 100, 200, 400, 800, 0.
        manager.AddComponent<UpgradesSetting>()._actionList = new List<UpgradesData>
        {
            Upgrade(UpgradesType.Attack, "attack", "", 10, 15, 20, 30, 40),
            Upgrade(UpgradesType.Speed, "speed", "/s", 1, 1.5f, 2, 2.5f, 3, 4),
            Upgrade(UpgradesType.Life, "life", "hp", 100, 150, 200, 300),
            Upgrade(UpgradesType.Coin, "coin", "%", 0, 10, 20, 30, 50),
        };
        Go("Main Camera").AddComponent<Camera>();

        GameObject canvas = Go("Canvas");
        // UIModule's Awake reads this CanvasScaler's reference height, so the scaler must be added
        // before UIModule.
        canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1136, 640);
        canvas.AddComponent<UIModule>();
        Transform ui = canvas.transform;
        // The setting, coin-store, shop and success panels are built before the buttons and views
        // that use them. For example, ShopBtn needs shopView's show and BuildShop needs coinStore.
        SettingView settingView = BuildSetting(ui);
        BuyCoinView coinStore = Add<BuyCoinView>("BuyCoinView", ui, false);
        Btn("Close", coinStore, coinStore.onClickClose);
        ShopView shopView = BuildShop(ui, coinStore);
        Btn("SettingBtn", ui, settingView.show);
        Btn("ShopBtn", ui, shopView.show);
        // The pop-up box is left active so its Awake runs at load, and that Awake hides it.
        PopUpBox popUp = Add<PopUpBox>("PopUpBox", ui);
        popUp.contentTxt = Add<Text>("Content", popUp);
        popUp.okTxt = Add<Text>("OkTxt", Btn("Ok", popUp, popUp.onClickOk));
        Btn("Close", popUp, popUp.onClickClose);
        BuildSuccess(ui, coinStore);
        Transform list = Go("UpgradeList", ui).transform;
        // Four rows, one per entry of _actionList. SetUpGame fills Row0 to Row3 by the same index,
        // so the two counts must stay equal.
        for (int i = 0; i < 4; i++)
        {
            UpgradeUnit row = Add<UpgradeUnit>("Row" + i, list);
            row.icon = Add<Image>("Icon", row);
            row.title = Add<Text>("Title", row);
            row.description = Add<Text>("Description", row);
            row.level = Add<Text>("Level", row);
            row.price = Add<Text>("Price", row);
            row.buyBtn = Add<Button>("Buy", row);
        }
        Go("Bars", ui);

        Soldier soldier = Add<Soldier>("Soldier");
        soldier.hp = 100;
        SoldierBar head = Add<SoldierBar>("Head", soldier);
        head.bar = Add<Bar>("Bar", head);
        head.bar.fill = Add<Image>("Fill", head.bar);
        // The CanvasGroup sits on the Bar object, so fading it fades the bar and its fill
        // together.
        head.cg = head.bar.gameObject.AddComponent<CanvasGroup>();
    }

    // After Awake, before the first frame: what the game's own scripts would do at the start.
    static void SetUpGame()
    {
        // UpgradesSetting.instance is ready here because SetUpGame runs after the scene's Awake.
        for (int i = 0; i < 4; i++)
            Host.Find("Canvas/UpgradeList/Row" + i).GetComponent<UpgradeUnit>().setData(UpgradesSetting.instance._actionList[i]);
        // Music starts from here, not from a game script, so it plays from the first frame of
        // Game.
        GameManager.instance.audioController.musicSource.Play();
    }

    // The price of the next level doubles from 100.
    static UpgradesData Upgrade(UpgradesType type, string key, string unit, params float[] values) => new UpgradesData
    {
        type = type,
        icon = Resources.Load<Sprite>("Icon"),
        upgradeName = key + "_name",
        description = key + "_desc",
        unit = unit,
        ValAndPrice = values.Select((v, i) => new Vector2(v, i < values.Length - 1 ? 100 << i : 0)).ToArray(),
    };

    static SettingView BuildSetting(Transform ui)
    {
        SettingView view = Add<SettingView>("SettingView", ui, false);
        view.menu = Rect("Menu", view);
        view.music = Toggle("Music", view.menu);
        view.effect = Toggle("Effect", view.menu);
        view.musicTxt = Add<Text>("MusicTxt", view.menu);
        view.effectTxt = Add<Text>("EffectTxt", view.menu);
        // Several children are named "Text", but their parents differ, so each has its own path,
        // such as Canvas/SettingView/Menu/Developer/Text.
        view.developerTxt = Add<Text>("Text", Btn("Developer", view.menu, view.onClickDeveloper));
        view.restoreTxt = Add<Text>("Text", Btn("Restore", view.menu, view.onClickRestorePuchase));
        view.VoteBtn = Btn("Vote", view.menu, view.onClickVote).gameObject;
        view.scoreTxt = Add<Text>("Text", view.VoteBtn.transform);
        Btn("Quit", view.menu, view.onClickQuit);
        Transform credits = Go("Credits", view).transform;
        view.artTxt = Add<Text>("ArtTxt", credits);
        view.codeTxt = Add<Text>("CodeTxt", credits);
        view.musicTxt2 = Add<Text>("MusicTxt2", credits);
        return view;
    }

    static SlideToggle Toggle(string name, Component parent)
    {
        SlideToggle toggle = Add<SlideToggle>(name, parent);
        toggle.targetGraphic = toggle.gameObject.AddComponent<Image>();
        toggle.slide = Rect("Knob", toggle);
        // The knob moves between x = -30 and x = 30, and the toggle's graphic changes between grey
        // and green.
        toggle.startPos = new Vector2(-30, 0);
        toggle.endPos = new Vector2(30, 0);
        toggle.originColor = new Color(0.5f, 0.5f, 0.5f, 1);
        toggle.chosenColor = new Color(0.3f, 0.8f, 0.3f, 1);
        return toggle;
    }

    static ShopView BuildShop(Transform ui, BuyCoinView coinStore)
    {
        ShopView view = Add<ShopView>("ShopView", ui, false);
        view.iconList = new List<RectTransform>();
        view.levelList = new List<RectTransform>();
        view.scroll = Add<ScrollCorrect>("Scroll", view);
        // The scroll's content and the shop's root are one RectTransform, so icons placed under
        // root are what dragging moves.
        view.scroll.content = view.root = Rect("Content", view.scroll);
        view.barRoot = Rect("Pips", view);
        // Both prefabs are made at the scene root, outside the canvas, so "show Canvas" does not
        // list them.
        view.unitPrefab = Add<Image>("IconPrefab").rectTransform;
        view.barUnitPrefab = Add<Image>("PipPrefab").rectTransform;
        view.title = Add<Text>("Title", view);
        view.intro = Add<Text>("Intro", view);
        view.lv1 = Add<Text>("Lv1", view);
        view.val1 = Add<Text>("Val1", view.lv1);
        view.arrow = Go("Arrow", view);
        view.lv2 = Add<Text>("Lv2", view);
        view.val2 = Add<Text>("Val2", view.lv2);
        view.buyButton = Btn("Buy", view, view.onClickBuy).gameObject;
        view.price = Add<Text>("Price", view.buyButton.transform);
        view.gray = new Color(0.4f, 0.4f, 0.4f, 1);
        view.buyCoinView = coinStore;
        Btn("Close", view, view.onClickClose);
        return view;
    }

    static void BuildSuccess(Transform ui, BuyCoinView coinStore)
    {
        SuccessView view = Add<SuccessView>("SuccessView", ui, false);
        view.coinView = coinStore;
        view.bg = Rect("Bg", view);
        view.titleImg = Add<Image>("Title", view);
        view.title = view.titleImg.rectTransform;
        view.timeTfs = new[] { Add<Text>("Time", view), Add<Text>("TimeLabel", view) };
        view.comboTfs = new[] { Add<Text>("Combo", view), Add<Text>("ComboLabel", view) };
        view.scoreTfs = new[] { Add<Text>("Score", view), Add<Text>("ScoreLabel", view) };
        // The Score text also carries a ScoreRolling that points back at that same text.
        view.scoreTfs[0].gameObject.AddComponent<ScoreRolling>().scoreTxt = view.scoreTfs[0];
        view.levelName = Add<Text>("LevelName", view);
        view.BestTf = Add<Text>("Best", view);
        view.coin = Add<ScoreRolling>("Coin", view);
        // The Coin ScoreRolling writes to a Text on its own object.
        view.coin.scoreTxt = view.coin.gameObject.AddComponent<Text>();
        Button next = Btn("Next", view, view.showNext);
        // The Next button's CanvasGroup is stored as nextBtn so the view can fade that button.
        view.nextBtn = next.gameObject.AddComponent<CanvasGroup>();
        Btn("CoinBtn", view, view.onClickCoin);
    }
}
