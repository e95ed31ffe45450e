using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in engine keeps static state, so tests must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, played through the start's own scenes and commands.
public class JobTests
{
    public JobTests()
    {
        File.Delete("PlayerPrefs.txt");
        if (DataManager.Instance != null)
        {
            UnityEngine.Object.Destroy(DataManager.Instance.gameObject);
        }
        Program.Start();
    }

    // Everything printed while the action runs: status lines, sounds and logs.
    static string Capture(Action action)
    {
        TextWriter stdout = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(stdout);
        return output.ToString();
    }

    static string Play(params string[] commands) => Capture(() =>
    {
        foreach (string command in commands)
        {
            Console.WriteLine(Program.Run(command));
        }
    });

    static Vector3 PlayerPos => StageManager.Instance.player.transform.position;

    static Transform StagePart(string name) => Engine.objects.First(g => g.name.EndsWith("(Clone)")).transform.Find(name);

    [Fact]
    public void Start_OpensTheMenu()
    {
        Console.SetIn(new StringReader(""));
        Assert.StartsWith("MenuScene", Capture(Program.Main));
    }

    [Fact]
    public void NewGame_StartsStageZeroWithItsCoinsAndStartPosition()
    {
        File.WriteAllText("PlayerPrefs.txt", "currentStage=2\n");
        Assert.Contains("GameScene | stage 0 |", Play("new"));
        Assert.Contains("coins 0 / 1", Play("wait"));
        Assert.Equal(0, PlayerPos.x);
        Assert.Equal(1, PlayerPos.y, 1);
    }

    [Fact]
    public void Continue_LoadsTheStageSavedByAnEarlierRun()
    {
        File.WriteAllText("PlayerPrefs.txt", "currentStage=2\n");
        Assert.Contains("GameScene | stage 2 |", Play("load"));
        Assert.Contains("coins 0 / 3", Play("wait"));
    }

    [Fact]
    public void Quit_RaisesQuitting()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Play("quit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void Walk_MovesAtSpeedFlipsAndSwitchesAnimation()
    {
        Play("new", "wait 20");
        float x = PlayerPos.x;
        Assert.Contains("Move move", Play("right 10"));
        Assert.Equal(x + 1, PlayerPos.x, 2);
        SpriteRenderer sr = StageManager.Instance.player.GetComponent<SpriteRenderer>();
        Assert.False(sr.flipX);
        Play("left");
        Assert.True(sr.flipX);
        Assert.Matches("Idle idle[0-9]", Play("wait 10"));
    }

    [Fact]
    public void Jump_RisesOnceUntilABlockIsTouchedAgain()
    {
        Play("new", "wait 20");
        string output = Play("jump", "wait 10");
        Assert.Contains("[sound] jump", output);
        Assert.Contains("Jump jump", output);
        Assert.True(PlayerPos.y > 1);
        output = Play("jump", "wait 80");
        Assert.DoesNotContain("[sound] jump", output);
        Assert.Contains("Idle idle", output);
        Assert.Equal(0.5, PlayerPos.y, 1);
        Assert.Contains("[sound] jump", Play("jump"));
    }

    [Fact]
    public void Coins_CountAnimateAndOpenTheEndFlagOnTheLast()
    {
        File.WriteAllText("PlayerPrefs.txt", "currentStage=1\n");
        Play("load", "wait 20");
        SpriteRenderer coin = StagePart("Coins").Find("Coin1").GetComponent<SpriteRenderer>();
        string frame = coin.sprite.name;
        Play("wait 13");
        Assert.NotEqual(frame, coin.sprite.name);

        string output = Play("right 25");
        Assert.Contains("[sound] coin", output);
        Assert.Contains("coins 1 / 2 | flag off", output);
        Assert.Equal(1, StagePart("Coins").childCount);

        output = Play("right 20");
        Assert.Contains("[sound] flagOn", output);
        Assert.Contains("coins 2 / 2 | flag on", output);
    }

    [Fact]
    public void TeleportFlag_MovesToTheNextTargetLockedForOneSecond()
    {
        Play("new", "wait 20");
        Assert.Contains("[sound] flag\n", Play("right 95"));
        Assert.InRange(PlayerPos.x, 15, 16);

        StageManager.Instance.player.transform.position = new Vector3(10, 0.5f, 0);
        Assert.DoesNotContain("[sound] flag\n", Play("wait"));
        Assert.Equal(10, PlayerPos.x);

        Play("right 15", "wait 50");
        Assert.Contains("[sound] flag\n", Play("left 15"));
        Assert.InRange(PlayerPos.x, 3, 5);
        Assert.Contains("[sound] flag\n", Play("wait 50", "right 60"));
        Assert.InRange(PlayerPos.x, 15, 17);
    }

    [Fact]
    public void Enemy_PatrolsAndKillsThePlayer()
    {
        Play("new", "wait 30");
        Transform enemy = StagePart("Enemies").Find("Enemy");
        Assert.InRange(enemy.position.x, -5, -4.1f);
        Assert.True(enemy.GetComponent<SpriteRenderer>().flipX);
        Assert.StartsWith("enemy", enemy.GetComponent<SpriteRenderer>().sprite.name);

        Assert.Contains("player gone | coins 0 / 1 | flag off | popups gameover", Play("left 60"));
    }

    [Fact]
    public void Falling_BelowMinusTenIsGameOver()
    {
        Play("new", "wait 20");
        StageManager.Instance.player.transform.position = new Vector3(25, 1, 0);
        Assert.Contains("popups none", Play("wait 50"));
        Assert.Contains("popups gameover", Play("wait 30"));
    }

    [Fact]
    public void EndFlag_StopsPlaySavesTheNextStageAndAllClearsOnTheLast()
    {
        Play("new", "wait 20");
        Assert.Contains("GameScene | stage 1 |", Play("right 200"));
        Assert.Contains("popups clear", Play("wait"));
        float x = PlayerPos.x;
        Play("right 10");
        Assert.Equal(x, PlayerPos.x);

        File.WriteAllText("PlayerPrefs.txt", "currentStage=3\n");
        Play("lobby", "load", "wait 20");
        Assert.Contains("GameScene | stage 3 |", Play("right 200"));
        Assert.Contains("popups clear allclear", Play("wait"));
    }

    [Fact]
    public void PopupButtons_RetryNextAndLobby()
    {
        Assert.Equal("no such button now", Play("retry").Trim());
        Assert.StartsWith("commands:", Play("fly"));
        Play("new", "left 60");
        Assert.Equal("no such button now", Play("next").Trim());
        Assert.Contains("GameScene | stage 0 | player (0.00, 1.00)", Play("retry"));

        Play("wait 20", "right 200");
        Assert.Contains("stage 1 | player (0.00, 1.00) Idle  | coins 0 / 2", Play("next"));

        DataManager dataManager = DataManager.Instance;
        Play("left 60");
        Assert.Contains("MenuScene | stage 1", Play("lobby"));
        Assert.Same(dataManager, DataManager.Instance);
        Assert.Single(Engine.objects, g => g.GetComponent<DataManager>() != null);
    }
}
