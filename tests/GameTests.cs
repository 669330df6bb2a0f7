/*
 * Runs the game headless through Program.Start and Program.Command, then checks objects found by
 * hierarchy path through Host.Find, along with the lines the player prints. The tests share static
 * state, including Host's object list, GameManager.instance, UpgradesSetting.instance and
 * Console.Out, so the assembly attribute turns off parallel runs. Run redirects the console,
 * starts the player with command-line options and feeds it commands, while Game puts a wait ahead
 * of the commands. Assertions then read texts, positions, colours and the printed sound and
 * session lines.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the player and drives its scenes with the player's own commands.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so every test searches only its own output.
    /// </summary>
    StringWriter _out = new StringWriter();

    void Run(string[] args, params string[] commands)
    {
        // Redirecting before Start also captures lines printed during boot.
        System.Console.SetOut(_out);
        Program.Start(args);
        Do(commands);
    }

    static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Program.Command(c);
    }

    /// <summary>
    /// 3.2 s is just past the three-second logo, which the first test shows is when the Game scene
    /// is active.
    /// </summary>
    void Game(params string[] commands) => Run(new string[0], new[] { "wait 3.2" }.Concat(commands).ToArray());
    static GameObject Go(string path) => Host.Find(path);
    static T Get<T>(string path) => Go(path).GetComponent<T>();
    static string Text(string path) => Get<Text>(path).text;
    static Vector2 Pos(string path) => Get<RectTransform>(path).anchoredPosition;
    static string Scene => SceneManager.GetActiveScene().name;
    const string Shop = "Canvas/ShopView/", Menu = "Canvas/SettingView/Menu/", Win = "Canvas/SuccessView/", Row = "Canvas/UpgradeList/Row2/";

    [Fact]
    public void BootKeepsTheLogoThreeSecondsThenLoadsGame()
    {
        // 2.9 s is just under the logo's three seconds, and the extra 0.3 s carries past it.
        Run(new string[0], "wait 2.9");
        Assert.Equal("Boot", Scene);
        Assert.True(Go("Canvas/Logo").activeSelf);
        Do("wait 0.3");
        Assert.Equal("Game", Scene);
        Assert.NotNull(Go("AppLogger"));
    }

    [Fact]
    public void BootShowsTheNoticeForSimplifiedChineseBeforeLoading()
    {
        // With Simplified Chinese the notice replaces the logo, and loading waits longer: the
        // scene is still Boot at 3.1 + 1.8 = 4.9 s and is Game by 5.2 s.
        Run(new[] { "--lang", "ChineseSimplified" }, "wait 3.1");
        Assert.True(Go("Canvas/Notification").activeSelf);
        Assert.False(Go("Canvas/Logo").activeSelf);
        // Colour parts run from 0 to 1, so each byte value is divided by 255.
        Assert.Equal(new Color(27 / 255f, 28 / 255f, 32 / 255f, 1), Get<Image>("Canvas/BG").color);
        Assert.Equal(new Vector2(640, 90), Get<RectTransform>("UI/MessageBackground/Message").sizeDelta);
        Do("wait 1.8");
        Assert.Equal("Boot", Scene);
        Do("wait 0.3");
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void NoticeShowsWithoutAUIObject()
    {
        Run(new[] { "--lang", "ChineseSimplified" });
        // The UI object is made inactive before the notice is due, checking that the notice does
        // not depend on it.
        Go("UI").SetActive(false);
        Do("wait 3.1");
        Assert.True(Go("Canvas/Notification").activeSelf);
    }

    [Theory]
    [InlineData("1280x800", 960, 640, 0, 30)]
    [InlineData("768x1024", 768, 1024, 38, 48)]
    [InlineData("500x1000", 640, 1136, 36, 30)]
    [InlineData("2400x1000", 1136, 640, 0, 30)]
    public void BootCanvasFitsTheNearestScreenRatio(string screen, float w, float h, float logoY, float noticeY)
    {
        Run(new[] { "--screen", screen });
        Assert.Equal(new Vector2(w, h), Get<CanvasScaler>("Canvas").referenceResolution);
        Assert.Equal(new Vector3(0, logoY, 0), Get<RectTransform>("Canvas/Logo").anchoredPosition3D);
        Assert.Equal(new Vector3(0, noticeY, 0), Get<RectTransform>("Canvas/Notification").anchoredPosition3D);
    }

    [Fact]
    public void SessionsAreLoggedAcrossPauseResumeAndQuit()
    {
        // The second resume comes while already running and must add no start line. The first end
        // counts the 3.2 s since launch, and quit reports only the 1 s since resuming.
        Game("pause", "resume", "resume", "wait 1", "quit");
        Assert.Equal(new[] { "session start", "session end after 3.2 s", "session start", "app exit after 1.0 s" },
            _out.ToString().Split('\n').Where(l => l.StartsWith("session") || l.StartsWith("app")).Select(l => l.Trim()));
    }

    [Fact]
    public void ScoreRollsInStepsAndHideShowsTheTarget()
    {
        Game();
        Go("Canvas/SuccessView").SetActive(true);
        ScoreRolling rolling = Get<ScoreRolling>($"{Win}Score");
        // A roll to 12 with 5 as the third argument shows 5, then 10, then 12, one per frame, with
        // the last step cut short at the target.
        rolling.showScore(12, true, 5);
        Assert.Equal(new[] { "5", "10", "12" }, Enumerable.Range(0, 3).Select(i => { Host.Frame(); return Text($"{Win}Score"); }));
        rolling.showScore(40, true, 5);
        Host.Frame();
        // Hiding mid-roll puts the target of 40 on screen straight away instead of leaving a
        // partial value.
        rolling.hide();
        Assert.Equal("40", Text($"{Win}Score"));
        rolling.show();
        rolling.showScore(15, true, 5);
        Host.Frame();
        Assert.Equal("15", Text($"{Win}Score"));
    }

    [Fact]
    public void ScoreGivenWhileHiddenShowsOnShow()
    {
        Game();
        ScoreRolling rolling = Get<ScoreRolling>($"{Win}Score");
        rolling.hide();
        // A score added while hidden appears in full as soon as show is called, with no frame
        // needed.
        rolling.addScore(7, true);
        rolling.show();
        Assert.Equal("7", Text($"{Win}Score"));
    }

    [Fact]
    public void SettingsSlideInAndToggleTheSound()
    {
        Game("tap Canvas/SettingBtn", "wait 0.35");
        // 0.35 s lets the slide finish at its resting offset of -36.
        Assert.Equal(new Vector2(0, -36), Pos("Canvas/SettingView"));
        Assert.Equal("Sound effects", Text($"{Menu}EffectTxt"));
        // Both music and effects are tapped off, so the win sound played later must not be
        // printed; tapping Music again unmutes only the music source.
        Do($"tap {Menu}Music", $"tap {Menu}Effect");
        AudioController audio = GameManager.instance.audioController;
        Assert.Equal(1, audio.musicSilence);
        Assert.True(audio.musicSource.mute);
        Assert.Equal(new Vector2(-30, 0), Pos($"{Menu}Music/Knob"));
        audio.play(GameManager.instance.setting.winAudio);
        Assert.DoesNotContain("sound win", _out.ToString());
        Do($"tap {Menu}Music");
        Assert.False(audio.musicSource.mute);
    }

    [Fact]
    public void SettingsIgnoreTapsWhileSlidingAndQuitInTwoStages()
    {
        // The tap on Developer arrives while the panel is still sliding in and is dropped, so the
        // menu stays at zero. The next tap, made once the panel is still, moves the menu 1024 to
        // the side.
        Game("tap Canvas/SettingBtn", $"tap {Menu}Developer", "wait 0.6");
        Assert.Equal(Vector2.zero, Pos("Canvas/SettingView/Menu"));
        Do($"tap {Menu}Developer", "wait 0.6");
        Assert.Equal(new Vector2(1024, 0), Pos("Canvas/SettingView/Menu"));
        Do("tap Canvas/SettingView/Credits", "wait 0.6");
        Assert.Equal(Vector2.zero, Pos("Canvas/SettingView/Menu"));
        Assert.True(Go("Canvas/SettingView").activeSelf);
        Do($"tap {Menu}Quit");
        Assert.False(Go("Canvas/SettingView").activeSelf);
    }

    [Fact]
    public void ShopScrollsAndBuysUntilCoinsRunOut()
    {
        Game("tap Canvas/ShopBtn", "wait 0.4");
        Assert.Equal(4, Go($"{Shop}Scroll/Content").transform.childCount);
        Assert.Equal(new Vector2(110, 110), Get<RectTransform>($"{Shop}Scroll/Content/IconPrefab").sizeDelta);
        // Buy stays hidden while the list settles after the drag and is back 0.3 s later, on the
        // item titled Fire rate.
        Do($"drag {Shop}Scroll -300");
        Assert.False(Go($"{Shop}Buy").activeSelf);
        Do("wait 0.3");
        Assert.True(Go($"{Shop}Buy").activeSelf);
        Assert.Equal("Fire rate", Text($"{Shop}Title"));
        // Two purchases spend exactly the 300 coins set here, so the third tap finds no coins and
        // opens the popup.
        GameManager.instance.setting.myCoin = 300;
        Do($"tap {Shop}Buy", $"tap {Shop}Buy");
        Assert.Equal(0, GameManager.instance.setting.myCoin);
        Assert.Equal("Lv.2", Text($"{Shop}Lv1"));
        Do($"tap {Shop}Buy");
        Assert.Equal("Not enough coins. Get some more?", Text("Canvas/PopUpBox/Content"));
        Do("tap Canvas/PopUpBox/Ok");
        Assert.True(Go("Canvas/BuyCoinView").activeSelf);
        Assert.False(Go("Canvas/PopUpBox").activeSelf);
    }

    [Fact]
    public void ShopHidesBuyAtTheTopLevel()
    {
        Game("tap Canvas/ShopBtn", $"drag {Shop}Scroll -600", "wait 0.4");
        GameManager.instance.setting.myCoin = 1000;
        // Three buys reach level 3, the top level for this item, so the Buy button is hidden.
        Do($"tap {Shop}Buy", $"tap {Shop}Buy", $"tap {Shop}Buy");
        Assert.Equal("Lv.3", Text($"{Shop}Lv1"));
        Assert.False(Go($"{Shop}Buy").activeSelf);
    }

    [Fact]
    public void UpgradeRowBuysUpToTheTopLevel()
    {
        // Two buys show level 2 of 3 in rich-text markup. The third reaches the top, so Buy hides
        // and the price reads MAX.
        Game($"tap {Row}Buy", $"tap {Row}Buy");
        Assert.Equal("<color=white><size=36>2</size></color>/3", Text($"{Row}Level"));
        Do($"tap {Row}Buy");
        Assert.False(Go($"{Row}Buy").activeSelf);
        Assert.Equal("Hit points rise to <color=#ffd200>300</color> (now <color=#ffd200>300</color>)", Text($"{Row}Description"));
        Assert.Equal("MAX", Text($"{Row}Price"));
    }

    [Fact]
    public void UpgradeRowGivenDataTwiceUpgradesOncePerClick()
    {
        Game();
        // setData is called again on a row the game has already filled. A single tap must still
        // raise Attack to exactly level 1, so a doubled click listener would show up as level 2.
        Get<UpgradeUnit>("Canvas/UpgradeList/Row0").setData(UpgradesSetting.instance._actionList[0]);
        Do("tap Canvas/UpgradeList/Row0/Buy");
        Assert.Equal(1, UpgradesSetting.instance.getSettingLevelByEnum(UpgradesType.Attack));
    }

    [Fact]
    public void SoldierBarFollowsHitPointsAndHides()
    {
        // Each call command names an object, a method and its arguments. refreshHP 40 leaves the
        // fill at 0.4, which suggests 100 hit points in full.
        Game("call Soldier/Head init Soldier Canvas/Bars", "call Soldier/Head refreshHP 40", "wait 0.5");
        Assert.Equal(0.4f, Get<Image>("Canvas/Bars/Bar/Fill").fillAmount, 3);
        Assert.Equal(1, Get<CanvasGroup>("Canvas/Bars/Bar").alpha, 3);
        Do("wait 0.5", "call Soldier/Head updatePos 0,0,0", "call Soldier/Head hide");
        Assert.Equal(0, Get<CanvasGroup>("Canvas/Bars/Bar").alpha, 3);
        // 568,320 is half of the 1136 by 640 screen, where a point at the camera's centre lands.
        Assert.Equal(new Vector2(568, 320), Pos("Canvas/Bars/Bar"));
        Assert.False(Go("GameManager/Pool/Head").activeSelf);
    }

    [Theory]
    [InlineData("Level2", "Level2")]
    [InlineData("\"\"", "Openning")]
    public void LevelCompleteRollsUpThenOpensTheNextScene(string next, string scene)
    {
        // 65.3 s shows as 01:05. Taps on Next and CoinBtn made during the roll are ignored, so the
        // scene and the coin view stay unchanged until the 3 s roll has ended.
        Game("call Canvas/SuccessView show 65.3 12 125 0 0 100 80 " + next, $"tap {Win}Next", $"tap {Win}CoinBtn");
        Assert.Equal("Game", Scene);
        Assert.False(Go("Canvas/BuyCoinView").activeSelf);
        Assert.Equal("01:05", Text($"{Win}Time"));
        Do("wait 3");
        Assert.Equal("125", Text($"{Win}Score"));
        Assert.Equal("500", Text($"{Win}Coin"));
        Assert.Contains("sound win", _out.ToString());
        Do($"tap {Win}CoinBtn");
        Assert.True(Go("Canvas/BuyCoinView").activeSelf);
        Do($"tap {Win}Next");
        Assert.Equal(scene, Scene);
    }
}
