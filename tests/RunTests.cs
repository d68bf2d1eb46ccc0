/*
 * Each fact plays part of a run on the freshly launched scene. Touch stands for the player meeting
 * a stair, ball, obstacle or bound, and Wait lets timed effects play out. Assertions read
 * GameManager fields, Time.timeScale, the player's components, saved values and printed lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A run: start, bounces, collections, the streak, losing, continuing and restarting.</summary>
public class RunTests : GameTest
{
    [Fact]
    public void StartGame_StartsTheRun()
    {
        gm.StartGame();

        Assert.True(gm.isPlaying);
        Assert.True(Player.GetComponent<Rigidbody>().useGravity);
        Assert.NotNull(Find("KeepPlayingButton"));
        Assert.True(gm.CompareAnimatorState("Play"));
    }

    [Fact]
    public void Bounce_ScoresPushesSpeedsUp_AndMakesTheStairSevenAheadOnce()
    {
        gm.StartGame();
        // There are four bounces, two of them on stair 0. Each is expected to score 1 and add 0.01
        // to the speed: 1 + 4 × 0.01 = 1.04.
        string output = Output(() =>
        {
            Touch(Stair(0));
            Touch(Stair(0));
            Touch(Stair(1));
            Touch(Stair(2));
        });

        Assert.Contains("sound: jumpSound", output);
        Assert.Equal(4, gm.score);
        Assert.Equal(1.04f, Time.timeScale, 4);
        Assert.Equal(new Vector3(0, 5, 2), Player.GetComponent<Rigidbody>().velocity);
        // Exactly one stair has orderNum 7 although stair 0 was bounced on twice, so a repeated
        // bounce must not add another stair.
        Assert.Equal(1, Object.FindObjectsOfType<PlatformScript>().Count(p => p.orderNum == 7));
        // Bounces on stairs 0, 1 and 2 made stairs 7, 8 and 9. Stair -1 behind is gone while stair
        // 0 stays.
        Assert.Equal((4.5f, 18f), (Stair(9).transform.position.y, Stair(9).transform.position.z));
        Assert.Null(Stair(-1));
        Assert.NotNull(Stair(0));
    }

    [Fact]
    public void Bounce_SpeedsUpATenthAsMuchFrom500Points()
    {
        gm.StartGame();
        // From 499 the first bounce still adds 0.01, reaching 1.01. The next bounce starts at 500
        // and adds only 0.001, reaching 1.011.
        gm.score = 499;
        Touch(Stair(0));
        Assert.Equal(1.01f, Time.timeScale, 5);
        Touch(Stair(1));
        Assert.Equal(1.011f, Time.timeScale, 5);
    }

    [Fact]
    public void Collect_OwnColourBallScoresTheStreak()
    {
        gm.StartGame();
        GameObject ball = Ball(3, own: true);
        string output = Output(() => Touch(ball));

        // The implicit bool is false once the ball has been destroyed.
        Assert.False(ball);
        Assert.Equal(1, gm.score);
        Assert.Equal("+1", Text("BallScore"));
        Assert.Contains("sound: ballCollectedAudio (pitch 1.05)", output);
    }

    [Fact]
    public void Streak_GrowsOnCollectionBounces_CapsAt10WithOneBonus_AndResetsWithout()
    {
        gm.StartGame();
        // Three plain bounces come first, so the collection loop starts at stair 3.
        for (int n = 0; n < 3; n++)
        {
            Touch(Stair(n));
        }
        var streaks = new List<int>();
        Color before = gm.currentPlatformMat.color;
        string output = Output(() =>
        {
            // Each pass collects an own-colour ball on stair n, bounces on that stair, and records
            // the streak after the bounce.
            for (int n = 3; n <= 13; n++)
            {
                Touch(Ball(n, own: true));
                Touch(Stair(n));
                streaks.Add(gm.consecutiveCollection);
            }
        });

        // A bounce without a collection gives 1, as checked below, so the first collecting bounce
        // gives 2. The streak then climbs by 1 per pass and holds at 10 for the last two of the
        // eleven passes, with a single bonus sound line.
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 10, 10 }, streaks);
        Assert.Single(output.Split('\n'), l => l.StartsWith("sound: bonusCollectSound"));
        Assert.True(Player.GetComponent<TrailRenderer>().enabled);
        Assert.Equal(Player.GetComponent<MeshRenderer>().sharedMaterial.color, Player.GetComponent<TrailRenderer>().startColor);
        Assert.NotEqual(before, gm.currentPlatformMat.color);
        // After 2.1 s the newest stair must no longer show the colour from before the streak.
        Wait(2.1f);
        Assert.NotEqual(before, Stair(13).GetComponent<MeshRenderer>().sharedMaterial.color);

        // Bouncing on stair 14 without a collection ends the streak: the count drops to 1, the
        // colour-change flag is set and the trail is switched off.
        Touch(Stair(14));
        Assert.Equal(1, gm.consecutiveCollection);
        Assert.True(gm.changePlatformColor);
        Assert.False(Player.GetComponent<TrailRenderer>().enabled);
    }

    [Fact]
    public void Lose_OnWrongBallObstacleOrBounds()
    {
        // The camera's first child serves as the out-of-bounds object.
        GameObject bounds = Camera.main.transform.GetChild(0).gameObject;
        GameObject obstacle = Stair(3).GetComponent<PlatformScript>().points[0].gameObject;
        // StartGame runs before each cause, so every loss starts from a running game.
        foreach (GameObject cause in new[] { Ball(3, own: false), obstacle, bounds })
        {
            gm.StartGame();
            string output = Output(() => Touch(cause));

            Assert.False(gm.isPlaying);
            Assert.Equal(1.5f, Time.timeScale);
            Assert.Contains("sound: loseSound", output);
            Assert.Contains("vibrate", output);
            Assert.False(Player.GetComponent<MeshRenderer>().enabled);
            Assert.True(ES3.KeyExists("PlayerInfo"));
        }
    }

    [Fact]
    public void Lose_OffersContinueFrom250_AndPaysScoreOver50Gems()
    {
        gm.StartGame();
        // 249 is one point short of the continue offer, and it pays 249 / 50 = 4 gems by integer
        // division.
        gm.score = 249;
        gm.Lose();
        Assert.Null(Find("KeepPlayingButton"));
        Assert.Equal(4, gm.playerInfo.currency);

        gm.StartGame();
        gm.score = 250;
        gm.Lose();
        // A second Lose in the same game must pay nothing more: 4 + 250 / 50 = 9, not 14.
        gm.Lose();
        Assert.NotNull(Find("KeepPlayingButton"));
        Assert.Equal(9, ES3.Load<SaveInfo>("PlayerInfo").currency);
    }

    [Fact]
    public void Continue_ClearsTheNextStairs_CountsDown5s_AndRestoresTheSpeed()
    {
        gm.StartGame();
        for (int n = 0; n < 3; n++)
        {
            Touch(Stair(n));
        }
        // A wrong-colour ball on stair 3 ends the run.
        Touch(Ball(3, own: false));

        // Reward 1 is the one this test uses to continue. One frame later there must be no balls
        // on stairs up to 6, and the player must sit 2 above stair 4 at speed 1.
        AdManager.instance.ShowRewardedAd(1);
        Engine.Frame(Frame);
        Assert.DoesNotContain(Object.FindObjectsOfType<ColoredBall>(), b => b.GetComponentInParent<PlatformScript>().orderNum <= 6);
        Assert.Equal(Stair(4).transform.position + new Vector3(0, 2, 0), Player.transform.position);
        Assert.Equal(1, Time.timeScale);
        // At 4.8 s the counter shows 0 but play hasn't resumed. After 0.3 s more the counter is
        // gone, and the speed is back to 1.03, the value the three bounces reached.
        Wait(4.8f);
        Assert.Equal("0", Text("KeepPlayingCounter"));
        Assert.False(gm.isPlaying);

        Wait(0.3f);
        Assert.Null(Find("KeepPlayingCounter"));
        Assert.Equal(1.03f, Time.timeScale, 4);
        Assert.True(gm.isPlaying);
        Assert.True(Player.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void Restart_RebuildsTheStairs_AndResetsScoreCameraPlayerAndSideObjects()
    {
        gm.StartGame();
        Touch(Stair(0));
        Touch(Stair(1));
        Wait(2.1f);
        Touch(Ball(3, own: false));
        GameObject oldStair = Stair(1);

        // RestartGame plus one frame must destroy the old stair, rebuild stairs -1 to 6, and reset
        // the score, player and camera, leaving no side objects.
        gm.RestartGame();
        Engine.Frame(Frame);

        Assert.False(oldStair);
        Assert.Equal(0, gm.score);
        Assert.All(Enumerable.Range(-1, 8), n => Assert.NotNull(Stair(n)));
        Assert.Null(Stair(7));
        Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
        Assert.True(Player.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(new Vector3(0, 5, -10), Camera.main.transform.position);
        Assert.Equal(0, Count("SideObject(Clone)"));
    }

    [Fact]
    public void Restart_ShowsAnInterstitialEveryThirdGame()
    {
        var shown = new List<bool>();
        // Three games are played in a row, and only the third restart should print the
        // interstitial line.
        for (int game = 1; game <= 3; game++)
        {
            gm.StartGame();
            shown.Add(Output(() => gm.RestartGame()).Contains("ad shown: interstitial"));
        }
        Assert.Equal(new[] { false, false, true }, shown);
    }

    [Fact]
    public void HighScore_IsKeptOnlyWhenBeaten_AndPostedToTheLeaderboard()
    {
        gm.StartGame();
        // A score of 5 beats the stored 0 and is reported. After a restart 3 doesn't beat 5, so
        // nothing is reported and 5 stays saved.
        Assert.Contains("score reported: 5", Output(() => gm.AwardScore(5)));
        gm.RestartGame();
        Assert.DoesNotContain("score reported", Output(() => gm.AwardScore(3)));
        Assert.Equal(5, PlayerPrefs.GetInt("HighScore"));
        Assert.Contains("YOUR_LEADERBOARD_ID 5", Output(() => GooglePlayScript.instance.ShowLeaderboard()));

        // Relaunching on the same folder must show the kept 5 in the menu.
        Launch();
        Assert.Equal("<sprite index=0> 5", Text("MainMenuHighScore"));
    }

    [Fact]
    public void FreeGems_AddsTwentyAndSaves()
    {
        // Reward 2 must add 20 gems in memory, in the save and in the Gems text.
        AdManager.instance.ShowRewardedAd(2);
        Assert.Equal(20, gm.playerInfo.currency);
        Assert.Equal(20, ES3.Load<SaveInfo>("PlayerInfo").currency);
        Assert.Equal("20", Text("Gems"));
    }

    [Fact]
    public void RemoveAds_LastsAcrossLaunches_AndStopsRewardedGems()
    {
        // Gems and a selected ball are set before RemoveAds, so the relaunch shows they were saved
        // along with noAds and not reset by it.
        gm.AddGems(7);
        gm.playerInfo.selectedBall = 2;
        gm.RemoveAds();

        Launch();
        Assert.True(gm.playerInfo.noAds);
        Assert.Equal(7, gm.playerInfo.currency);
        Assert.Equal(2, gm.playerInfo.selectedBall);
        // With ads removed, the reward that gave 20 gems in FreeGems must leave the currency at 7.
        AdManager.instance.ShowRewardedAd(2);
        Assert.Equal(7, gm.playerInfo.currency);
    }

    [Fact]
    public void Steering_MovesTheBallOnlyWhileMovementIsEnabled()
    {
        // A drag of 5 before the run moves nothing, one frame of it during the run moves x by 0.5,
        // and after Lose the ball stays at 0.5.
        Input(null, 5);
        Assert.Equal(0, Player.transform.position.x);
        gm.StartGame();
        Input(null, 5);
        Assert.Equal(0.5f, Player.transform.position.x, 4);
        gm.Lose();
        Input(null, 5);
        Assert.Equal(0.5f, Player.transform.position.x, 4);
    }
}
