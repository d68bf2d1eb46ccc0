/*
 * Each fact starts from the scene the base constructor launched and calls GameManager directly.
 * Results are checked through object names, shown text, saved keys and printed lines. Tests that
 * depend on saved data write it first and then relaunch, so the launch reads it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Launch, keys, shop, settings, saves and the stage's motion.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void Launch_ShowsScores_ColoursThePlayer_BuildsStairs_AndStartsServices()
    {
        // Launch runs again inside Output because the constructor's launch printed before capture
        // began.
        string output = Output(Launch);

        Assert.Equal("Score : 0\nHigh Score : 0", Text("ScoreText"));
        Assert.Equal("0", Text("Gems"));
        Assert.Contains(gm.currentColors, m => m.color == Player.GetComponent<MeshRenderer>().sharedMaterial.color);
        // Enumerable.Range(-1, 8) yields stairs -1 through 6, and with the null check for 7 this
        // pins the first build to exactly those eight.
        Assert.All(Enumerable.Range(-1, 8), n => Assert.NotNull(Stair(n)));
        Assert.Null(Stair(7));
        Assert.Equal(1, Count("SideObject(Clone)"));
        Assert.Contains("ad shown: banner", output);
        Assert.Contains("analytics: App Launched", output);
        Assert.True(Social.localUser.authenticated);
        Assert.Null(Find("Destroyer"));
    }

    [Fact]
    public void Launch_RestoresSettingsSkinAndPlayerData()
    {
        // These values are saved before relaunching: Audio false should give the -80 mixer line
        // and the off icons, and Vibrate false should silence losing.
        ES3.Save("Vibrate", false);
        ES3.Save("Audio", false);
        ES3.Save("SelectedSkin", new Material { name = "gold", color = new Color(1, 0.8f, 0) });
        ES3.Save("PlayerInfo", new SaveInfo { currency = 42 });
        PlayerPrefs.SetInt("HighScore", 9);

        string output = Output(Launch);

        Assert.Contains("mixer: MasterVol = -80", output);
        Assert.NotNull(Find("MusicOff"));
        Assert.Null(Find("MusicOn"));
        Assert.NotNull(Find("VibrateOff"));
        Assert.Equal("gold", Player.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal("42", Text("Gems"));
        Assert.Equal("<sprite index=0> 9", Text("MainMenuHighScore"));
        gm.StartGame();
        Assert.DoesNotContain("vibrate", Output(gm.Lose));
    }

    [Fact]
    public void Keys_CRecoloursThePlatforms_NDeletesTheSaves()
    {
        Color before = gm.currentPlatformMat.color;
        // C is held for one frame, then 2.1 s pass before comparing, so stair 0's material has
        // caught up with the new platform colour.
        Input(KeyCode.C, null);
        Wait(2.1f);
        Assert.NotEqual(before, gm.currentPlatformMat.color);
        Assert.Equal(gm.currentPlatformMat.color, Stair(0).GetComponent<MeshRenderer>().sharedMaterial.color);

        // Gems and a score are saved first so that N has something to delete. Afterwards the
        // PlayerInfo key is gone and the high score reads as the default 0.
        gm.AddGems(1);
        gm.AwardScore(1);
        Input(KeyCode.N, null);
        Assert.False(ES3.KeyExists("PlayerInfo"));
        Assert.Equal(0, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void PlatformColour_IsNeverDrawnEqualToTheCurrentOne()
    {
        // The check is repeated thirty times because a single draw could differ from the previous
        // colour by chance.
        for (int i = 0; i < 30; i++)
        {
            Color before = gm.currentPlatformMat.color;
            gm.SetRandomPlatformColor();
            Assert.NotEqual(before, gm.currentPlatformMat.color);
        }
    }

    [Fact]
    public void Shop_TogglesSpendsGemsAndChangesTheSkin()
    {
        // Two toggles show the shop and then hide it, and ShopView(true) shows it again.
        gm.ToggleShopView();
        Assert.NotNull(Find("Shop"));
        gm.ToggleShopView();
        Assert.Null(Find("Shop"));
        gm.ShopView(true);
        Assert.NotNull(Find("Shop"));

        gm.AddGems(30);
        gm.SubtractGems(10);
        // 30 added minus 10 spent leaves 20, read back from the save rather than from memory.
        Assert.Equal(20, ES3.Load<SaveInfo>("PlayerInfo").currency);

        // The player takes the skin's name but keeps its own colour, and the shared material in
        // Scene.Materials must keep its colour, so setting a skin must not recolour it.
        Color colour = Player.GetComponent<MeshRenderer>().sharedMaterial.color;
        Material skin = Scene.Materials["teal"];
        Color skinColour = skin.color;
        gm.SetPlayerBallMat(skin);
        Assert.Equal("teal", Player.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.Equal(colour, Player.GetComponent<MeshRenderer>().sharedMaterial.color);
        Assert.Equal(skinColour, skin.color);
    }

    [Fact]
    public void Settings_PanelAndMusicAndVibrationToggles()
    {
        // OpenSettings sets Show, ToggleSettings flips it, and CloseSettings clears it even after
        // a toggle has reopened the panel.
        Animator settings = Find("Settings").GetComponent<Animator>();
        gm.OpenSettings();
        Assert.True(settings.GetBool("Show"));
        gm.ToggleSettings();
        Assert.False(settings.GetBool("Show"));
        gm.ToggleSettings();
        gm.CloseSettings();
        Assert.False(settings.GetBool("Show"));

        // Each row holds the first mixer or Vibrate line printed by a toggle, then the saved Audio
        // and Vibrate flags.
        var output = new List<(string, bool, bool)>();
        foreach (string name in new[] { "MusicToggle", "MusicToggle", "VibrateToggle" })
        {
            Toggle toggle = Find(name).GetComponent<Toggle>();
            // The value is flipped first, and then the handler mapped to this toggle's name in
            // Scene.ToggleHandlers is called through SendMessage with the new value.
            toggle.isOn = !toggle.isOn;
            string printed = Output(() => gm.gameObject.SendMessage(Scene.ToggleHandlers[name], toggle.isOn));
            output.Add((printed.Split('\n').First(l => l.StartsWith("mixer") || l.StartsWith("Vibrate")), ES3.Load<bool>("Audio"), ES3.Load<bool>("Vibrate")));
        }
        // Music off gives -80 and Audio false, and music on again gives 0 and Audio true. Turning
        // vibration off saves Vibrate false while Audio stays true.
        Assert.Equal(new[] { ("mixer: MasterVol = -80", false, true), ("mixer: MasterVol = 0", true, true), ("Vibrate : Off", true, false) }, output);
        gm.StartGame();
        Assert.DoesNotContain("vibrate", Output(gm.Lose));
    }

    [Fact]
    public void RateUs_OpensTheStorePage()
    {
        // Only the fixed start of the opened address is compared.
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=", Output(gm.RateUs));
    }

    [Fact]
    public void Stage_MovingStairsAndBalls_SpinningObstacles_SideObjectsEvery2s()
    {
        // Stair 3 is moved to x 3 first. The range checked below allows it to drift one unit
        // either way, but it must no longer sit at 3.
        GameObject stair = Stair(3);
        stair.transform.position += new Vector3(3, 0, 0);
        stair.AddComponent<MovingPlatform>().Setup(1, 2);
        stair.GetComponent<MovingPlatform>().Move();
        // This turns stair 4 into a moving-ball stair, and Single then requires exactly one
        // MovingBall in the scene.
        Stair(4).GetComponent<PlatformScript>().SetupMovingBallPlatform();
        GameObject movingBall = Object.FindObjectsOfType<MovingBall>().Single().gameObject;
        GameObject obstacle = Stair(5).GetComponent<PlatformScript>().points[0].gameObject;
        // The first point of stair 5 is activated as the obstacle, and its Euler angles must have
        // left zero by the end of the wait.
        obstacle.SetActive(true);
        float ballX = movingBall.transform.position.x;

        // There is one side object at launch and one more every 2 s, so 4.05 s gives 1 + 2 = 3.
        // The extra 0.05 makes sure the 4 s spawn has happened.
        Wait(4.05f);

        Assert.NotEqual(3, stair.transform.position.x);
        Assert.InRange(stair.transform.position.x, 2, 4);
        Assert.NotEqual(ballX, movingBall.transform.position.x);
        Assert.NotEqual(Vector3.zero, obstacle.transform.localEulerAngles);
        Assert.Equal(3, Count("SideObject(Clone)"));
    }

    [Fact]
    public void Saves_SaveInfoRoundTripsThroughES3_AndAMissingKeyThrows()
    {
        // unlockedItems is private, so it is set and read through reflection to check that it
        // round-trips as well.
        FieldInfo unlocked = typeof(SaveInfo).GetField("unlockedItems", BindingFlags.Instance | BindingFlags.NonPublic);
        var info = new SaveInfo { currency = 5, selectedBall = 2, noAds = true };
        unlocked.SetValue(info, new List<int> { 1, 3 });

        ES3.Save("PlayerInfo", info);
        SaveInfo loaded = ES3.Load<SaveInfo>("PlayerInfo");

        Assert.Equal((5, 2, true), (loaded.currency, loaded.selectedBall, loaded.noAds));
        Assert.Equal(new List<int> { 1, 3 }, unlocked.GetValue(loaded));
        // Loading a key that was never saved must throw rather than return a default.
        Assert.Throws<KeyNotFoundException>(() => ES3.Load<SaveInfo>("Missing"));
    }

    [Fact]
    public void Analytics_AndGameStartBlocking()
    {
        Assert.Contains("analytics: Shop Visited", Output(gm.ToggleShopView));
        // Blocking must clear canStartGame and unblocking must set it again.
        gm.BlockGameStart();
        Assert.False(gm.canStartGame);
        gm.UnblockGameStart();
        Assert.True(gm.canStartGame);
    }
}
