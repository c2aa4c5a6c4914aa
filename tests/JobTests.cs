/*
 * Drives the whole program through Host, line by line, and checks the live scene, the printed
 * output and the saved PlayerPrefs.txt; one test also runs the built program as a separate process
 * in a temporary folder. UserPrefs, Variables, Billing.paid, the scene roots and the console are
 * all static and shared, so the constructor resets each of them before every test. It then
 * rebuilds the scene and runs one frame. Helpers find active objects by name or tag and read label
 * text or group alpha. CurrentState reads the state by switching to MAINMENU and returning the
 * previous state, so each call also changes the state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TapLegend;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = TapLegend.GameManager.GameState;

// Each test starts the scene as example/ does, on no saved progress, and types its lines.
public class JobTests
{
    /// <summary>
    /// Console.SetOut below sends the whole process's output here, so Printed holds everything
    /// since this test's constructor.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        UserPrefs.totalCoins = UserPrefs.totalGems = UserPrefs.fireSpellCounter = UserPrefs.thunderSpellCounter = UserPrefs.playerID = 0;
        UserPrefs.playerUnlockArray = new[] { true, false, false, false, false };
        UserPrefs.unlockLevelsArrays = new[] { 1, 1 };
        UserPrefs.isFbFan = UserPrefs.isTwitterAnnouncer = UserPrefs.isIgnoreAds = UserPrefs.isAmazonBuild = UserPrefs.isGoogleSignedIn = false;
        Variables.rateCount = 0;
        Variables._gameMode = GameManager.GameMode.MASSACRE;
        Billing.paid = false;
        // ToList copies the roots first because Destroy removes from that same list; Build then
        // registers fresh prefabs under the same paths, replacing the old ones.
        foreach (Transform root in Scene.roots.ToList()) UnityEngine.Object.Destroy(root.gameObject);
        Console.SetOut(output);
        Host.Build();
        // One frame starts every behaviour, so MenuManager builds the main menu before a test
        // types anything.
        Host.Do("frame 0");
    }

    static void Do(params string[] lines) { foreach (string line in lines) Host.Do(line); }
    static GameObject Find(string name) => GameObject.Find(name);
    static string Label(string tag) => GameObject.FindWithTag(tag).GetComponent<Text>().text;
    static float Alpha(string name) => Find(name).GetComponent<CanvasGroup>().alpha;
    static string Saved => File.ReadAllText("PlayerPrefs.txt");
    string Printed => output.ToString();

    static State CurrentState()
    {
        // For example, after btn_Settings the state is LEVELSETTINGS; this call moves that into
        // previous and returns it, leaving MAINMENU as current.
        SingeltonBase<GameManager>.Instance.ChangeState(State.MAINMENU);
        return SingeltonBase<GameManager>.Instance.GetPreviousGameState();
    }

    void AssertInPlayerSelection(GameManager.GameMode mode)
    {
        Assert.Equal(mode, Variables._gameMode);
        Assert.Null(Find("MainMenu"));
        Assert.NotNull(Find("PlayerSelectionMenu"));
        Assert.Equal(Find("pos1").transform.position, Find("Main Camera").transform.position);
        Assert.Equal(State.VEHICLESELECTIONMENU, CurrentState());
    }

    [Fact]
    public void PlayOpensPlayerSelectionInCareer()
    {
        Do("btn_PlayMM");
        Assert.Contains("design event MainMenu:Play", Printed);
        Assert.False(Find("MainMenuPlayer").GetComponent<TranslateObject>().enabled || Find("Main Camera").GetComponent<TranslateObject>().enabled);
        AssertInPlayerSelection(GameManager.GameMode.CAREER);
    }

    [Fact]
    public void PlayButtonPulsesBetweenOneAndOnePointTwo()
    {
        Transform button = Find("btn_PlayMM").transform;
        // Frames run directly, without printing: 300 frames at 0.02 each is six seconds of game
        // time, with the x scale sampled after each frame.
        float[] scales = Enumerable.Range(0, 300).Select(i => { Scene.Frame(); return button.localScale.x; }).ToArray();
        int top = Array.FindIndex(scales, s => s > 1.19f);
        Assert.True(top > 0 && scales.Skip(top).Min() < 1.01f && scales.Max() <= 1.2f);
    }

    [Fact]
    public void RatePromptOnEverySecondReturnFromPause()
    {
        // These three lines make one return from pause; the prompt must show only after the second
        // return, with rateCount back at 0.
        string[] returnFromPause = { "GameManager.ChangeState(PAUSEMENU)", "GameManager.ChangeState(MAINMENU)", "MenuManager.StartMenu" };
        Do(returnFromPause);
        Assert.Null(Find("RateUsMenu"));
        Do(returnFromPause);
        Assert.Equal(0, Variables.rateCount);
        Assert.NotNull(Find("RateUsMenu"));
    }

    [Fact]
    public void MassacreModeOpensPopupWhileLockedAndPlayerSelectionOnceUnlocked()
    {
        Do("Massacre Mode");
        Assert.NotNull(Find("MassacreModePopup"));
        Assert.NotNull(Find("lock"));
        // Raises the CAREER level count to 6, then rebuilds the main menu through
        // MenuManager.StartMenu; the rebuilt menu must have no lock.
        UserPrefs.unlockLevelsArrays[0] = 6;
        Do("MenuManager.StartMenu");
        Assert.Null(Find("lock"));
        Do("Massacre Mode");
        AssertInPlayerSelection(GameManager.GameMode.MASSACRE);
    }

    [Fact]
    public void SettingsOpensItsPopupAndCloseButtonClosesIt()
    {
        Do("btn_Settings");
        Assert.Equal(State.LEVELSETTINGS, CurrentState());
        Assert.NotNull(Find("LevelSettingsMenu"));
        Do("btn_Close.OnClick");
        Assert.Null(Find("LevelSettingsMenu"));
        // Splitting on "play click" gives one part more than the number of occurrences, so this
        // checks that exactly two clicks were sounded.
        Assert.Equal(2, Printed.Split("play click").Length - 1);
    }

    [Fact]
    public void SocialButtonsSetFlagsAndOpenPages()
    {
        Do("btn_Facebook", "btn_Twitter");
        Assert.True(UserPrefs.isFbFan && UserPrefs.isTwitterAnnouncer);
        Assert.Contains("design event MainMenu:Twitter", Printed);
        Assert.Contains("open http://www.facebook.com/", Printed);
        Assert.Contains("open http://www.twitter.com/", Printed);
    }

    [Fact]
    public void MoreGamesOpensThePageOfTheBuildsStoreAndIsHiddenOnlyWhenSignedIn()
    {
        Do("btn_MoreGames");
        Assert.Contains("open https://play.google.com/", Printed);
        UserPrefs.isAmazonBuild = true;
        Do("btn_MoreGames");
        Assert.Contains("open amzn://", Printed);
        Do("btn_MoreGames.DisableSignInButton");
        Assert.NotNull(Find("btn_MoreGames"));
        UserPrefs.isGoogleSignedIn = true;
        Do("btn_Twitter.DisableSignInButton", "btn_MoreGames.DisableSignInButton");
        Assert.NotNull(Find("btn_Twitter"));
        Assert.Null(Find("btn_MoreGames"));
    }

    [Fact]
    public void PlayerSelectionShowsCoinsAndBarsAndPlaysAnUnlockedPlayer()
    {
        UserPrefs.totalCoins = 300;
        Do("btn_PlayMM");
        Assert.Equal("300", Label("lbl_CoinsSelectionMenu"));
        Assert.Equal(0, Alpha("lock") + Alpha("btn_Unlock"));
        // Twenty is both panels' ten bars each, all showing the "disable" sprite.
        Assert.Equal(20, Scene.Tree(Find("PlayerSelectionMenu").transform).Count(o => o.GetComponent<Image>()?.sprite.name == "disable"));
        Do("btn_Play");
        Assert.Contains("design event PlayerSelection:Play", Printed);
        Assert.NotNull(Find("LevelSelectionMenu"));
    }

    [Fact]
    public void LockedPlayerShowsLockAndIgnoresPlayAndBackReturnsToMainMenu()
    {
        UserPrefs.playerID = 1;
        Do("btn_PlayMM", "btn_Play");
        Assert.Equal(2, Alpha("lock") + Alpha("btn_Unlock"));
        Assert.NotNull(Find("PlayerSelectionMenu"));
        Do("btn_Back");
        Assert.NotNull(Find("MainMenu"));
        Assert.Contains("play click", Printed);
    }

    [Fact]
    public void StoreOpensWithBalancesRemovesAdsAndBackRebuildsTheMenu()
    {
        UserPrefs.totalCoins = 300;
        UserPrefs.totalGems = 2;
        Do("btn_PlayMM", "btn_Store");
        Assert.Null(Find("PlayerSelectionMenu"));
        Assert.Equal("300 2", Label("lbl_CoinsStoreMenu") + " " + Label("lbl_GemsStoreMenu"));
        Do("btn_RemoveAds.Removeads");
        Assert.Contains("isIgnoreAds=1", Saved);
        Do("btn_Back");
        Assert.Null(Find("StoreMenu"));
        Assert.NotNull(Find("PlayerSelectionMenu"));
    }

    [Fact]
    public void StoreBackAfterCrashRebuildsNoMenu()
    {
        GameObject menu = Find("MainMenu");
        // The store is opened straight from the CRASHED state, so no menu was closed for it; back
        // must leave the same main menu object and restore CRASHED.
        Do("GameManager.ChangeState(CRASHED)", "GameManager.ChangeState(STORE)", "btn_Back");
        Assert.Null(Find("StoreMenu"));
        Assert.Same(menu, Find("MainMenu"));
        Assert.Equal(State.CRASHED, CurrentState());
    }

    [Fact]
    public void PurchaseCreditsTheIdsAmountsOnlyWhenPaid()
    {
        Do("GameManager.ChangeState(STORE)", "btn_Package5");
        Assert.Equal(0, UserPrefs.totalCoins + UserPrefs.totalGems);
        Billing.paid = true;
        Do("btn_Package5", "btn_Package4");
        // Both paid packages together credit 7500 coins and 80 gems, and the HUD label shows the
        // same coin total as the store.
        Assert.Equal("7500 80 7500", Label("lbl_CoinsStoreMenu") + " " + Label("lbl_GemsStoreMenu") + " " + Label("hud_Coins"));
        Assert.Contains("totalGems=80", Saved);
    }

    [Fact]
    public void SpellRefillChargesAndSavesOrStartsAPurchase()
    {
        UserPrefs.totalCoins = 500;
        UserPrefs.totalGems = 2;
        // Two refills, fire then thunder, spend the whole 500 coins and 2 gems and leave the
        // charges at 3 and 2.
        Do("spell 0", "SpellMenu.onBuyClick", "spell 1", "SpellMenu.onBuyClick");
        Assert.Null(Find("SpellMenu"));
        Assert.Equal("3 2", Label("hud_Fire") + " " + Label("hud_Thunder"));
        Assert.Contains("totalCoins=0\ntotalGems=0\nfireSpellCounter=3\nthunderSpellCounter=2", Saved);
        Do("spell 1", "SpellMenu.onBuyClick");
        // With nothing left to spend, the third refill starts a purchase instead; Billing answers
        // unpaid, so the thunder count stays 2.
        Assert.Contains("purchase com.brilaro.mermaid.coins2500gems8", Printed);
        Assert.Equal(2, UserPrefs.thunderSpellCounter);
        Do("SpellMenu.onCancelClick");
        Assert.Null(Find("SpellMenu"));
    }

    [Fact]
    public void SavedProgressIsReadAtTheNextStart()
    {
        // A fresh folder, so the child process reads and writes its own PlayerPrefs.txt, apart
        // from the one the tests use.
        string folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), "totalCoins=300\ntotalGems=2\n");
        Run(folder, "spell 0\nSpellMenu.onBuyClick\n");
        // The second process starts from what the first saved: 300 coins less the refill leaves
        // 50.
        Assert.Contains("lbl_CoinsSelectionMenu \"50\"", Run(folder, "btn_PlayMM\n"));
        Directory.Delete(folder, true);
    }

    // Starts the program itself in folder and types input.
    static string Run(string folder, string input)
    {
        // example.dll is expected beside the test assembly; the working folder decides where
        // PlayerPrefs.txt is read and written.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
            { WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true };
        using Process program = Process.Start(start);
        program.StandardInput.Write(input);
        // Closing input makes ReadLine return null, which ends Main's loop, so the process exits
        // and ReadToEnd can return.
        program.StandardInput.Close();
        return program.StandardOutput.ReadToEnd();
    }
}
