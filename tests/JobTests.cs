/*
 * Drives GameScene through the same text commands as the console, advancing time in 0.02 s frames
 * with wait or in custom frames through SceneManager.RunFrame, then checks positions, bars,
 * animator flags, sounds and panels. Each test builds a fresh scene with GameScene.Load, which
 * resets the static clock, input and object list, and some tests preset script fields before the
 * first frame so that Start sees them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scene lives in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Fails with the command text as the message if any command is rejected, and returns the scene
    /// so calls can be chained.
    /// </summary>
    private static GameScene Do(GameScene scene, params string[] commands)
    {
        Assert.All(commands, command => Assert.True(scene.Do(command), command));
        return scene;
    }

    /// <summary>
    /// Destroyed fruit leaves this list at the end of the frame in which it was destroyed.
    /// </summary>
    private static GameObject[] Fruits() => SceneManager.Objects.Where(o => o.tag == "Fruits").ToArray();

    private static float FoxDistance(GameScene scene) => Vector3.Distance(scene.Fox.position, scene.Player.position);

    [Fact]
    public void StartHidesTheMenuAndUntilThenNothingRuns()
    {
        // The held move 1 1 stays set, so after start the 0.1 s wait alone is enough to move the
        // player.
        var scene = Do(GameScene.Load(), "move 1 1", "wait 3");
        Assert.Equal(default, scene.Player.position);
        Assert.Equal(new Vector3(0, 0, -5), scene.Fox.position);
        Assert.Equal(0, scene.FeedingSystem.Hunger);
        Assert.Empty(Fruits());
        Assert.True(scene.MenuPanel.activeSelf);

        Do(scene, "start", "wait 0.1");
        Assert.False(scene.MenuPanel.activeSelf);
        Assert.NotEqual(default, scene.Player.position);
    }

    [Fact]
    public void ExitLogsAndQuits()
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // jump is rejected and prints the command list, exit prints its log line and then a status
        // line, and start is never read because the loop stops on isQuitting.
        GameScene.Run(new StringReader("jump\nexit\nstart\n"));
        Console.SetOut(console);

        var lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(new[] { GameScene.Commands, "Вы вышли" }, lines.Take(2));
        Assert.EndsWith("shown: menu", lines.Single(l => l.StartsWith("t=")));
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void PlayerWalksTurnsAndFalls()
    {
        var scene = Do(GameScene.Load(), "start", "move 1 1", "wait 1");
        // The expected 5 at speed 5, rather than about 7.07, means diagonal input is expected to
        // give the same speed as straight input.
        Assert.Equal(5, Vector3.Distance(scene.Player.position, default), 3);
        Assert.True(scene.PlayerAnimator.GetBool("Is walk"));
        Assert.True(scene.Steps.isPlaying);

        Do(scene, "move 0 -1", "wait 0.02");
        Assert.True(scene.PlayerAnimator.GetBool("Is walk back"));
        Assert.False(scene.PlayerAnimator.GetBool("Is walk"));

        // A quarter turn standing still, then forward is along x.
        Do(scene, "move 0 0", "turn 1", "wait 0.9", "turn 0");
        Assert.False(scene.PlayerAnimator.GetBool("Is walk back"));
        Assert.False(scene.Steps.isPlaying);
        var before = scene.Player.position;
        Do(scene, "move 0 1", "wait 1");
        // With a yaw of 90, TransformDirection maps forward (0, 0, 1) to (1, 0, 0), so one second
        // at speed 5 adds 5 to x and leaves z unchanged.
        Assert.Equal(5, scene.Player.position.x - before.x, 3);
        Assert.Equal(before.z, scene.Player.position.z, 3);

        // Speed and Gravity are per second: 0.2 seconds go as far in frames of any length.
        scene.Player.position = new Vector3(0, 5, 0);
        // This is ten 0.02 s frames with forward still held: x goes from 0 to 1 and y falls from 5
        // to 3; the twenty 0.01 s frames below cover the same 0.2 s and bring x to 2 and y to 1.
        Do(scene, "wait 0.2");
        Assert.Equal(1, scene.Player.position.x, 3);
        Assert.Equal(3, scene.Player.position.y, 3);
        Enumerable.Range(0, 20).ToList().ForEach(_ => SceneManager.RunFrame(0.01f));
        Assert.Equal(2, scene.Player.position.x, 3);
        Assert.Equal(1, scene.Player.position.y, 3);
    }

    [Fact]
    public void FruitsSpawnOverTheTerrainButNotWhilePaused()
    {
        // One tick since the start: the paused one at 0 is not made up.
        var scene = Do(GameScene.Load(), "wait 1", "start", "wait 1.5");
        Assert.Equal(10, Fruits().Length + scene.FruitsCounter.Fruits);
        Assert.All(Fruits().Select(f => f.transform.position), p =>
        {
            Assert.InRange(p.x, -10, 10);
            Assert.InRange(p.z, -10, 10);
            // SampleHeight returns 0, so the expected 0.45 is the full height above the ground.
            Assert.Equal(0.45f, p.y);
        });
    }

    [Fact]
    public void TouchingFruitPicksItUp()
    {
        var scene = Do(GameScene.Load(), "start", "wait 0.1");
        // Counted just before the pickup, so fruit the player may already have collected does not
        // upset the expected total.
        int picked = scene.FruitsCounter.Fruits + 1;
        var fruit = Fruits()[0];
        fruit.transform.position = scene.Player.position;
        // One frame is enough: the trigger overlap begins, both sides receive OnTriggerEnter, and
        // the destroyed fruit is removed at the end of that frame.
        Do(scene, "wait 0.02");

        Assert.DoesNotContain(fruit, SceneManager.Objects);
        Assert.Equal(picked, scene.FruitsCounter.Fruits);
        Assert.Equal(picked.ToString(), scene.FruitsCounter.FruitsText.text);
        Assert.True(scene.FruitsCounter.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void HungerRisesEachIntervalUpToItsMaximum()
    {
        var scene = Do(GameScene.Load(), "start", "wait 3.5");
        // Three rises in 3.5 s; the cap check below starts from 99, so three more seconds can only
        // reach 100.
        Assert.Equal(3, scene.FeedingSystem.Hunger);
        Assert.Equal(3, scene.HungerBar.value);
        scene.FeedingSystem.Hunger = 99;
        Do(scene, "wait 3");
        Assert.Equal(100, scene.FeedingSystem.Hunger);
    }

    [Fact]
    public void FeedingSpendsAFruitAndStopsAtZero()
    {
        // The wait lets the fox come close and show the feed button, without which GameScene
        // ignores feed.
        var scene = Do(GameScene.Load(), "start", "wait 1");
        scene.FeedingSystem.Hunger = 15;
        scene.FruitsCounter.Fruits = 2;
        Do(scene, "feed");
        // One feed lowers hunger from 15 to 5, and the second stops at 0 instead of going to -5.
        Assert.Equal(5, scene.FeedingSystem.Hunger);
        Do(scene, "feed");
        Assert.Equal(0, scene.HungerBar.value);
        Assert.Equal(0, scene.FruitsCounter.Fruits);
    }

    [Fact]
    public void HealingSpendsAFruitAndStopsAtMaxHp()
    {
        var scene = GameScene.Load();
        // This is set before the first frame, which is when each script's Start runs.
        scene.PlayerHP.MaxHp = 30;
        Do(scene, "start", "wait 0.02");
        Enumerable.Range(0, 15).ToList().ForEach(_ => scene.PlayerHP.TakeDamage());
        scene.FruitsCounter.Fruits = 2;
        Do(scene, "heal");
        // Fifteen hits leave 15 of 30, one heal brings that to 25, and the second heal stops at
        // 30.
        Assert.Equal(25, scene.HpBar.value);
        Do(scene, "heal");
        Assert.Equal(30, scene.HpBar.value);
        Assert.Equal(0, scene.FruitsCounter.Fruits);
    }

    [Fact]
    public void FoxFollowsSitsAndShowsTheFeedButtonOnlyNearby()
    {
        var scene = Do(GameScene.Load(), "start", "wait 1");
        Assert.InRange(FoxDistance(scene), 2.5f, 3);
        Assert.True(scene.FoxAnimator.GetBool("Is sit"));
        Assert.True(scene.FeedButton.activeSelf);

        Do(scene, "move 0 1", "wait 1");
        Assert.True(FoxDistance(scene) > 3);
        Assert.False(scene.FoxAnimator.GetBool("Is sit"));
        Assert.False(scene.FeedButton.activeSelf);

        Do(scene, "move 0 0", "wait 2");
        Assert.True(scene.FoxAnimator.GetBool("Is sit"));
        Assert.True(scene.FeedButton.activeSelf);
    }

    [Fact]
    public void HungryFoxBitesOncePerCooldownUntilFed()
    {
        var scene = GameScene.Load();
        scene.FeedingSystem.Hunger = 100;
        Do(scene, "start", "wait 2.5");
        // The fox starts 5 units behind the player; when hungry it is expected to close to within
        // 1 unit, bite once (10 to 9), and bite again after another 1.5 s (9 to 8).
        Assert.InRange(FoxDistance(scene), 0.9f, 1);
        Assert.True(scene.FoxAnimator.GetBool("Is attacking"));
        Assert.Equal(9, scene.HpBar.value);
        Assert.True(scene.Hits.isPlaying);
        Do(scene, "wait 1.5");
        Assert.Equal(8, scene.HpBar.value);

        scene.FruitsCounter.Fruits = 1;
        Do(scene, "feed", "wait 3");
        Assert.True(scene.FoxAnimator.GetBool("Is sit"));
        Assert.False(scene.FoxAnimator.GetBool("Is attacking"));
        Assert.Equal(8, scene.HpBar.value);
    }

    [Fact]
    public void FeedAndHealWithNoFruitChangeNothing()
    {
        var scene = Do(GameScene.Load(), "start", "wait 1");
        scene.FeedingSystem.Hunger = 50;
        scene.PlayerHP.TakeDamage();
        scene.FruitsCounter.Fruits = 0;
        Do(scene, "feed", "heal");
        Assert.Equal(50, scene.FeedingSystem.Hunger);
        Assert.Equal(9, scene.HpBar.value);
    }

    [Fact]
    public void GameOverComesAtExactlyZero()
    {
        var scene = Do(GameScene.Load(), "start", "wait 0.02");
        // Nine hits leave 1 of 10 hp with no panel; the tenth reaches exactly 0.
        Enumerable.Range(0, 9).ToList().ForEach(_ => scene.PlayerHP.TakeDamage());
        Assert.False(scene.GameOverPanel.activeSelf);
        scene.PlayerHP.TakeDamage();
        Assert.True(scene.GameOverPanel.activeSelf);
    }
}
