/*
 * Runs whole rounds of the game through the Play helper and checks GameMaster, PlayerController
 * and the scene's objects as simulated time passes. Each test starts a round with Play.Round and
 * moves time forward in steps with Play.Frames. The tests cover the start fade, item waves, the
 * countdown fill, the day and night cycle, pausing, volume, game over and scene changes. Static
 * fields such as GameMaster.timeLeft, gameOverInformer and PlayerController.points are set and
 * read directly, so tests set them before moving time forward. MathParabola is checked separately
 * against exact points.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    [Fact]
    public void StartScreenFadesOutThenThePlayerIsEnabled()
    {
        // The number given to Play.Round shows up again in pyText, as "Py 24".
        var gm = Play.Round(24);
        Assert.Equal("Py 24", gm.pyText.text);
        Assert.Equal("YOUR_DREAMLO_PUBLIC_CODE", gm.dl.publicCode);
        Assert.Equal("YOUR_DREAMLO_PRIVATE_CODE", gm.dl.privateCode);
        Play.Frames(0.5f);
        // Half a second in, the start screen is partway through its fade. The player stays
        // disabled until the fade has finished, which the test expects by 1.2 seconds in total.
        Assert.InRange(gm.startGameUI.GetComponent<Image>().color.a, 0.3f, 0.7f);
        Assert.False(gm.player.GetComponent<PlayerController>().enabled);
        Play.Frames(0.7f);
        Assert.False(gm.startGameUI.activeSelf);
        Assert.True(gm.player.GetComponent<PlayerController>().enabled);
    }

    [Fact]
    public void WavesBurstThenFishSeagullsAimedBottlesAndTheHarbour()
    {
        var gm = Play.Round();
        // With the player disabled, no item is caught, so every spawned clone stays in the scene
        // to be counted.
        gm.player.SetActive(false);
        var outside = Engine.objects.First(o => o.name == "Outside");
        outside.SetActive(false); // the items stay, to be counted
        Play.Frames(2f);
        // No clones spawn in the first two seconds.
        Assert.Equal(0, Engine.objects.Count(o => o.name.EndsWith("(Clone)")));
        Play.Frames(20.4f, true);
        // By 22.4 seconds, between 17 and 35 clones exist and none of them is a fish.
        Assert.InRange(Engine.objects.Count(o => o.name.EndsWith("(Clone)")), 17, 35);
        Assert.Equal(0, Play.Count("fish"));
        int jallu = Play.Count("jallu");
        Play.Frames(5f, true);
        // The next five seconds add exactly 15 jallu and bring in the first fish.
        Assert.Equal(jallu + 15, Play.Count("jallu"));
        Assert.NotEqual(0, Play.Count("fish"));
        outside.SetActive(true);
        Play.Frames(45f, true);
        // By about 72 seconds, a seagull sits as the first child of backgroundlayer.
        Assert.Equal("seagull(Clone)", gm.backgroundlayer.transform.GetChild(0).gameObject.name);
        Assert.Equal(0, Play.Count("aimedBottle"));
        // Aimed bottles start to appear between 72.4 and 91.4 seconds.
        Play.Frames(19f, true);
        Assert.NotEqual(0, Play.Count("aimedBottle"));
        Play.Frames(22.5f, true);
        // The horn is playing at 113.9 seconds, and game over follows within the next four
        // seconds.
        Assert.True(gm.horn.isPlaying);
        Assert.False(GameMaster.gameOverInformer);
        Play.Frames(4f, true);
        Assert.True(GameMaster.gameOverInformer);
    }

    [Fact]
    public void CountdownEmptiesTheFillToGameOver()
    {
        var gm = Play.Round();
        gm.player.SetActive(false);
        Play.Frames(4.5f);
        // At 4.5 seconds the fill is 0.8, which matches 18 divided by 22.5. This fits a countdown
        // that runs from 22.5, so game over falls between 22.4 and 22.6 seconds.
        Assert.Equal(18f, GameMaster.timeLeft, 0.05f);
        Assert.Equal(0.8f, gm.fill.fillAmount, 0.01f);
        Play.Frames(17.9f);
        Assert.False(GameMaster.gameOverInformer);
        Play.Frames(0.2f);
        Assert.True(GameMaster.gameOverInformer);
    }

    [Fact]
    public void CameraAndBackgroundSway()
    {
        var gm = Play.Round();
        Play.Frames(1.2f);
        float most = 0;
        for (int frame = 0; frame < 100; frame++)
        {
            Play.Frames(0.02f);
            // The expected tilt is the sine of real time times rotateAngle. The camera and the
            // background must share it on every step.
            float sway = Mathf.Sin(Time.realtimeSinceStartup) * gm.rotateAngle;
            Assert.Equal(sway, gm.c.transform.rotation.eulerAngles.z, 0.001f);
            Assert.Equal(sway, gm.background.transform.rotation.eulerAngles.z, 0.001f);
            most = Math.Max(most, Math.Abs(sway));
        }
        // Across two seconds of samples, the sway must go past one degree at least once.
        Assert.True(most > 1f);
    }

    [Fact]
    public void DayTurnsToNightMorningAndDay()
    {
        var gm = Play.Round();
        // Night comes by 11.5 seconds, morning by 21.5 and full day by 31.5. The ship sprite
        // switches along with the sky.
        Play.Frames(11.5f, true);
        Assert.True(gm.night.activeSelf && gm.shipNight.activeSelf);
        Assert.False(gm.day.activeSelf || gm.shipDay.activeSelf);
        Assert.Equal(1f, gm.night.GetComponent<SpriteRenderer>().color.a, 0.01f);
        Play.Frames(10f, true);
        Assert.True(gm.morning.activeSelf && gm.shipDay.activeSelf);
        Assert.False(gm.night.activeSelf || gm.shipNight.activeSelf);
        Play.Frames(10f, true);
        Assert.True(gm.day.activeSelf);
        Assert.False(gm.morning.activeSelf);
        Assert.Equal(1f, gm.day.GetComponent<SpriteRenderer>().color.a, 0.01f);
    }

    [Fact]
    public void EscapePausesAndEscapeOrResumeButtonResumes()
    {
        var gm = Play.Round();
        var music = gm.GetComponent<AudioSource>();
        // The first Escape pauses the game. Time stops, so timeLeft does not change over two
        // seconds, and the music stops too.
        Input.pressed.Add(KeyCode.Escape);
        Play.Frames(0.1f);
        float left = GameMaster.timeLeft;
        Play.Frames(2f);
        Assert.Equal(left, GameMaster.timeLeft);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gm.pauseMenu.activeSelf);
        Assert.False(music.isPlaying);
        Input.pressed.Add(KeyCode.Escape);
        Play.Frames(0.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gm.pauseMenu.activeSelf);
        Assert.True(music.isPlaying);
        // Here the game is paused again by Escape, then resumed with resumeGame instead, and the
        // countdown goes on running.
        Input.pressed.Add(KeyCode.Escape);
        Play.Frames(0.1f);
        gm.resumeGame();
        Play.Frames(0.1f);
        Assert.True(GameMaster.timeLeft < left);
        Assert.False(gm.pauseMenu.activeSelf);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void SliderSetsTheMusicVolume()
    {
        var gm = Play.Round();
        gm.volumeSlider.value = 0.1f;
        Play.Frames(0.02f);
        Assert.Equal(0.1f, gm.GetComponent<AudioSource>().volume);
        Assert.Equal("40", gm.volume.text);
    }

    [Fact]
    public void GameOverFadesInTheScoreAndStopsTime()
    {
        var gm = Play.Round();
        gm.player.SetActive(false);
        // Points are set before the countdown runs out so that the final score shows them.
        PlayerController.points = 7;
        GameMaster.timeLeft = 0.01f;
        Play.Frames(20f);
        Assert.True(gm.gameOverUI.activeSelf);
        Assert.Equal("Pisteet: 7", gm.finalScore.text);
        // Twenty seconds after game over, the panel and its first child have both faded in to an
        // alpha of 0.95.
        Assert.Equal(0.95f, gm.gameOverUI.GetComponent<Image>().color.a, 0.001f);
        Assert.Equal(0.95f, gm.gameOverUI.transform.GetChild(0).gameObject.GetComponent<Image>().color.a, 0.001f);
        Assert.Equal(0f, Time.timeScale, 0.001f);
    }

    [Fact]
    public void RestartMainMenuAndShutDown()
    {
        var gm = Play.Round();
        GameMaster.timeLeft = 0.01f;
        Play.Frames(2f);
        gm.restartGame();
        Play.Frames(0.02f);
        // restartGame brings up a new GameScene.master, with timeScale back at 1 and
        // gameOverInformer cleared.
        Assert.NotSame(gm, GameScene.master);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameMaster.gameOverInformer);
        GameScene.master.QuitGame();
        Play.Frames(0.02f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.objects);
        // ShutDown sets Application.isPlaying to false. The next line sets it back so later tests
        // can run.
        gm.ShutDown();
        Assert.False(Application.isPlaying);
        Application.isPlaying = true;
    }

    [Fact]
    public void ThrownItemFliesUpSpinningAndLeavesAtOutside()
    {
        var gm = Play.Round();
        gm.player.SetActive(false);
        Play.Frames(2.2f);
        var item = Engine.objects.First(o => o.GetComponent<ObjectBehaviour>() != null);
        float y = item.transform.position.y;
        Play.Frames(0.1f);
        Assert.True(item.transform.position.y > y);
        // The thrown item rises, and its z rotation follows the sine of real time times 360.
        Assert.Equal(Mathf.Sin(Time.realtimeSinceStartup) * 360f, item.transform.rotation.eulerAngles.z, 0.01f);
        Play.Frames(3f);
        // Within three seconds the item has left the scene.
        Assert.DoesNotContain(item, Engine.objects);
    }

    [Fact]
    public void PlayerMovesOnceEnabledAndCatchesItems()
    {
        // Points start at 5 so the test can see that the round start resets them to 0.
        PlayerController.points = 5;
        var gm = Play.Round();
        var player = gm.player.transform;
        Input.axes["Horizontal"] = 1f;
        Play.Frames(0.5f);
        // While the start fade is still running, the horizontal input does not move the player.
        Assert.Equal(0f, player.position.x);
        Play.Frames(1f);
        Assert.True(player.position.x > 2f);
        Assert.Equal(0, PlayerController.points);
        Input.axes["Horizontal"] = 0f;
        Play.Frames(0.7f);
        var item = Engine.objects.First(o => o.GetComponent<ObjectBehaviour>() != null);
        // The player is placed under the first item, and timeLeft is lowered to 10. If the catch
        // pushes timeLeft above 20, it shows that catching adds time.
        player.position = new Vector3(item.transform.position.x, player.position.y, 0f);
        GameMaster.timeLeft = 10f;
        Play.Frames(1.9f);
        Assert.DoesNotContain(item, Engine.objects);
        Assert.True(PlayerController.points >= 1);
        Assert.True(GameMaster.timeLeft > 20f);
    }

    [Fact]
    public void AimedBottleReachesThePlayersXAfterTimeTillHit()
    {
        var gm = Play.Round();
        gm.player.SetActive(false);
        // The test skips 90 seconds, then steps forward until the first aimed bottle appears.
        Play.Frames(90f, true);
        while (Play.Count("aimedBottle") == 0)
        {
            Play.Frames(0.02f, true);
        }
        var bottle = Engine.objects.First(o => o.name == "aimedBottle(Clone)");
        // One step short of timeTillHit, the bottle's x already matches the player's x.
        Play.Frames(gm.timeTillHit - 0.02f, true);
        Assert.Equal(gm.player.transform.position.x, bottle.transform.position.x, 0.01f);
    }

    [Fact]
    public void ParabolaRunsFromStartOverItsHeightToEnd()
    {
        // With a height of 5, the point at t 0.5 sits at the x midpoint 2. Its y is the midpoint
        // of 1 and 3, which is 2, plus the height 5, giving 7. The 2D overload gives the same
        // points.
        Vector3 start = new Vector3(0f, 1f, 2f), end = new Vector3(4f, 3f, 2f);
        Assert.Equal(start, MathParabola.Parabola(start, end, 5f, 0f));
        Assert.Equal(new Vector3(2f, 7f, 2f), MathParabola.Parabola(start, end, 5f, 0.5f));
        Assert.Equal(end, MathParabola.Parabola(start, end, 5f, 1f));
        Assert.Equal(new Vector2(0f, 1f), MathParabola.Parabola(new Vector2(0f, 1f), new Vector2(4f, 3f), 5f, 0f));
        Assert.Equal(new Vector2(2f, 7f), MathParabola.Parabola(new Vector2(0f, 1f), new Vector2(4f, 3f), 5f, 0.5f));
        Assert.Equal(new Vector2(4f, 3f), MathParabola.Parabola(new Vector2(0f, 1f), new Vector2(4f, 3f), 5f, 1f));
    }
}
