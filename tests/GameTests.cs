// One test a job, each through the scene that the start program lays out and the engine stand-in's
// frames, on its own preferences file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : IDisposable
{
    /// <summary>
    /// A new temporary file per test, so saved progress never leaks between tests; Dispose deletes
    /// it.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public GameTests()
    {
        // Set in the constructor, before any scene is built and any preference is read or saved.
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        // Printed lines are captured so the tests can assert on them, such as "Sound: point", "Ad:
        // showing a Video ad" and "Opening ...".
        Console.SetOut(output);
    }

    public void Dispose()
    {
        // Restores the real console, so later output is not written into this test's discarded
        // writer.
        Console.SetOut(console);
        File.Delete(prefs);
    }

    /// <summary>Starts the app on this test's preferences, inspector values changed first, and runs its first frame.</summary>
    static Scene Start(Action<Scene> inspector = null)
    {
        var scene = new Scene();
        // A static that the previous test's scene may have left set.
        PlatformSpawner.NeedPoolingNow = false;
        // Changes run after the scene is built but before its first frame, so the start-up code
        // already sees them.
        inspector?.Invoke(scene);
        Engine.Frame();
        return scene;
    }

    /// <summary>Runs frames until the condition holds, for ten seconds at most.</summary>
    static void RunUntil(Func<bool> condition)
    {
        // RunUntil never fails on its own when the limit runs out; the asserts that follow catch a
        // condition that never held.
        for (int frame = 0; frame < 600 && !condition(); frame++)
        {
            Engine.Frame();
        }
    }

    /// <summary>Taps to play and waits until the player has risen and the ball rolls.</summary>
    static void StartRound(Scene scene)
    {
        Scene.Tap(Scene.Centre);
        // The controls start tilted to 10 degrees about x, as the retry test checks, and the round
        // counts as begun once that tilt is back at 0.
        RunUntil(() => scene.controls.transform.eulerAngles.x == 0);
    }

    /// <summary>Waits until the ball, on the ground, nears the end of its platform, then taps.</summary>
    static void Jump(Scene scene)
    {
        PlatformAI platform = scene.controls.currentPlatform;
        // The platform is captured before waiting, so the ball is measured against the one it
        // starts on; with the platform at z 0 and BoundZ 4, the tap comes once the ball is on the
        // ground at z 1.65 or beyond.
        RunUntil(() => scene.controls.Ball_Ground && scene.controls.Sphere.position.z >= platform.transform.position.z + platform.BoundZ / 2 - 0.35f);
        Scene.Tap(Scene.Centre);
    }

    /// <summary>Waits until the round has ended and the screen shows it.</summary>
    static void Die(Scene scene)
    {
        // ActiveMenu 1 is the round in play, so this waits for any other screen; the extra frame
        // lets that screen's texts be written before the asserts.
        RunUntil(() => scene.events.ActiveMenu != 1);
        Engine.Frame();
    }

    [Fact]
    public void StartShowsTheSavedProgressAndBall()
    {
        // Saved before Start so start-up reads them; the unlocked list is comma-terminated and
        // ball 2 must be the one shown.
        PlayerPrefs.SetInt("GamesPlayed", 3);
        PlayerPrefs.SetInt("HighScore", 7);
        PlayerPrefs.SetInt("SpecialScore", 12);
        PlayerPrefs.SetString("Balls_Unlocked", "0,2,");
        PlayerPrefs.SetInt("UsingBall", 2);
        PlayerPrefs.Save();

        Scene scene = Start();

        Assert.Equal("GAMES PLAYED: 3", scene.events.menu_gamesPlayedPoints.text);
        Assert.Equal("BEST: 7", scene.events.menu_HighScorePoints.text);
        Assert.Equal("12", scene.events.menu_specialScorePoints.text);
        Assert.Equal("ball 2", scene.controls.Sphere.GetComponent<MeshRenderer>().material.mainTexture.name);
    }

    [Fact]
    public void ATapInTheMenuStartsARound()
    {
        Scene scene = Start();
        // Recorded so the test can prove that the ball has moved more than one unit forward.
        float ballStart = scene.controls.Sphere.position.z;

        StartRound(scene);
        Scene.Wait(0.5f);

        Assert.Equal(1, scene.events.ActiveMenu);
        Assert.Equal(0, scene.controls.transform.eulerAngles.x);
        // On a fresh preferences file the count starts at 0, and starting one round makes it 1.
        Assert.Equal(1, PlayerPrefs.GetInt("GamesPlayed"));
        Assert.Equal("0", scene.events.gameplay_Score.text);
        Assert.True(scene.controls.rotatingBallEffect.enabled);
        Assert.True(scene.controls.Sphere.position.z > ballStart + 1);
    }

    [Fact]
    public void ATapJumpsToTheNextPlatformTurningTheTube()
    {
        // Lowered to 2, so the colour changes within three jumps, which is checked at the end.
        Scene scene = Start(s => s.spawner.ChangeColorAfterXPoints = 2);
        PlatformAI first = scene.controls.currentPlatform;
        StartRound(scene);

        for (int points = 1; points <= 3; points++)
        {
            Jump(scene);
            Scene.Wait(0.3f);
            // A coin on the way scores too.
            Assert.Equal((points + scene.scores.SpecialScore).ToString(), scene.events.gameplay_Score.text);
            // The tube's z turn is 45 degrees per quadrant of the current platform, e.g. quadrant
            // 3 gives 135 degrees, to within 0.01.
            Assert.Equal(45 * scene.controls.currentPlatform.QuadrantValue, scene.controls.transform.eulerAngles.z, 0.01f);
        }
        Scene.Wait(0.3f);

        Assert.Equal(1, scene.events.ActiveMenu);
        Assert.True(first.transform.position.z > scene.controls.Sphere.position.z);
        Assert.True(scene.lights.targetColor != (Color)scene.lights.ColorLists[0]);
    }

    [Fact]
    public void ACoinOnTheWayIsCollected()
    {
        // With specialPointProbability at 0, the test expects a coin on the platform that the
        // first jump reaches.
        Scene scene = Start(s => s.spawner.specialPointProbability = 0);
        StartRound(scene);

        Jump(scene);
        PlatformAI platform = scene.controls.currentPlatform;
        Assert.Contains(GameObject.FindGameObjectsWithTag("SpecialPoint"), coin => coin.transform.parent == platform.transform);
        // Runs until the ball is half a unit past that platform's centre in z.
        RunUntil(() => scene.controls.Sphere.position.z >= platform.transform.position.z + 0.5f);

        Assert.Equal(1, scene.scores.SpecialScore);
        // Two points: one for the jump and one for the coin.
        Assert.Equal(2, scene.scores.Score);
        Assert.Equal(1, PlayerPrefs.GetInt("SpecialScore"));
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("SpecialPoint"), coin => coin.transform.parent == platform.transform);
        Assert.Contains("Sound: point", output.ToString());
    }

    [Fact]
    public void AMissedPlatformEndsTheRound()
    {
        Scene scene = Start();
        StartRound(scene);
        Jump(scene);

        Die(scene);

        int score = scene.scores.Score;
        Assert.True(score > 0);
        Assert.Equal(2, scene.events.ActiveMenu);
        Assert.Equal(score.ToString(), scene.events.retry_ScorePoints.text);
        // On a fresh preferences file, the round's score is also the best.
        Assert.Equal(score.ToString(), scene.events.retry_HighScorePoints.text);
        Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
        Assert.Contains("Ad: showing a Video ad", output.ToString());
        // The leaderboard received exactly this one score.
        Assert.Equal(new[] { score }, scene.leaderboard.scores);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void RetryResetsTheRoundWithOrWithoutAJump(int jumps)
    {
        Scene scene = Start();
        StartRound(scene);
        for (int i = 0; i < jumps; i++)
        {
            Jump(scene);
        }
        Die(scene);

        // A tap on the retry screen comes before the retry handler, and the absence of any "Error"
        // line covers both.
        Scene.Tap(Scene.Centre);
        Engine.Call(scene.events.RetryGame);
        Engine.Frame();

        Assert.Equal(0, scene.events.ActiveMenu);
        Assert.DoesNotContain("Error", output.ToString());
        Assert.Equal(0, scene.scores.Score);
        Assert.True(RenderSettings.ambientLight == scene.lights.ColorLists[0]);
        // Back at the start pose: position (0, 0, -1), tilted 10 degrees about x, with the ball
        // within 0.05 of its down position.
        Assert.Equal(new Vector3(0, 0, -1), scene.controls.transform.position);
        Assert.Equal(new Vector3(10, 0, 0), scene.controls.transform.eulerAngles);
        Assert.True((new Vector3(0, scene.controls.Ball_DownPosition, -1) - scene.controls.ball.position).magnitude < 0.05f);
        Assert.Same(scene.controls.currentPlatform, scene.spawner.AllPlatforms[0]);
        Assert.Equal(0, scene.controls.currentPlatform.transform.position.z);
        // A fresh round still plays and scores after the reset.
        StartRound(scene);
        Jump(scene);
        Scene.Wait(0.5f);
        Assert.Equal(1, scene.events.ActiveMenu);
        Assert.True(scene.scores.Score > 0);
    }

    [Fact]
    public void TheShopSellsBallsAndPutsThemInUse()
    {
        PlayerPrefs.SetInt("SpecialScore", 25);
        PlayerPrefs.Save();
        Scene scene = Start();
        MeshRenderer sphere = scene.controls.Sphere.GetComponent<MeshRenderer>();
        scene.events.ShopMenuActivate();
        Scene.Wait(0.5f);
        // Sorted by id, so the index passed to TapOn picks the item in that sorted order.
        ShopItem[] items = scene.shop.GetComponentsInChildren<ShopItem>().OrderBy(item => item.itemId).ToArray();
        // Taps the point where the shop camera projects the item's position onto the screen.
        void TapOn(int id) => Scene.Tap(scene.shopCamera.WorldToScreenPoint(items[id].transform.position));

        // Buying ball 2 takes the 25 coins down to 5, puts the ball in use and records it in the
        // unlocked list as "0,2,".
        TapOn(2);
        Assert.Equal(5, scene.scores.SpecialScore);
        Assert.True(items[2].AlreadyBought);
        Assert.Equal("ball 2", sphere.material.mainTexture.name);
        Assert.Equal(2, PlayerPrefs.GetInt("UsingBall"));
        Assert.Equal("0,2,", PlayerPrefs.GetString("Balls_Unlocked"));

        // With only 5 coins left, ball 3 stays unbought and the ball in use does not change.
        TapOn(3);
        Assert.Equal(5, scene.scores.SpecialScore);
        Assert.False(items[3].AlreadyBought);
        Assert.Equal("ball 2", sphere.material.mainTexture.name);

        // An owned ball is selected without charge.
        TapOn(0);
        Assert.Equal("ball 0", sphere.material.mainTexture.name);
        Assert.Equal(0, PlayerPrefs.GetInt("UsingBall"));

        scene.events.ShopMenuDeactivate();
        Scene.Wait(1);
        Assert.Equal(0, scene.events.ActiveMenu);
    }

    [Fact]
    public void SettingsOpenSetTheVolumeAndClose()
    {
        Scene scene = Start();

        scene.events.SettingsMenuActivate();
        Scene.Wait(0.5f);
        Assert.Equal(4, scene.events.ActiveMenu);
        // Changed directly, then one frame lets the app carry the value over to
        // AudioListener.volume.
        scene.volume.value = 0.25f;
        Engine.Frame();
        Assert.Equal(0.25f, AudioListener.volume);

        scene.events.SettingsMenuDeactivate();
        Scene.Wait(1);
        Assert.Equal(0, scene.events.ActiveMenu);
    }

    [Fact]
    public void RateAndShareOpenTheStoreOnlyOutsideARound()
    {
        Scene scene = Start();
        string store = scene.spawner.StoreGameURL;

        scene.events.RateGame();
        scene.events.ShareGame();
        scene.events.OpenFacebookFanPage();
        scene.events.OpenTwitterFanPage();
        // The trailing newline shows that RateGame printed exactly the store URL and not the
        // sharer URL that contains it.
        Assert.Contains("Opening " + store + "\n", output.ToString());
        Assert.Contains("Opening https://www.facebook.com/sharer/sharer.php?u=" + store, output.ToString());
        Assert.Contains("Opening " + scene.spawner.FacebookUrl, output.ToString());
        Assert.Contains("Opening " + scene.spawner.TwitterURL, output.ToString());

        StartRound(scene);
        // Cleared so that only what the calls during the round print is checked.
        output.GetStringBuilder().Clear();
        scene.events.RateGame();
        scene.events.ShareGame();
        Assert.DoesNotContain("Opening", output.ToString());
    }

    [Fact]
    public void TheRewardedAdGrantsCoinsAndTheNoAdsPurchaseLasts()
    {
        Scene scene = Start();
        AdController.instance.ShowRewardedAd();
        Assert.Equal(100, scene.scores.SpecialScore);
        Engine.Pause();
        // A new app started on the same preferences file after the pause still has 100 coins, so
        // they were saved.
        Assert.Equal(100, Start().scores.SpecialScore);

        // What the app store would call after a paid no-ads purchase.
        AdController.instance.DisableAd();
        scene = Start();
        StartRound(scene);
        Die(scene);
        // Checked on a new app after the purchase, so the setting has to come from the saved
        // preferences.
        Assert.DoesNotContain("showing a Video ad", output.ToString());
    }
}
