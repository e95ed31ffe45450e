// The start: does the host's part that Unity's editor would. It builds the menu and game scenes
// and the stage prefabs from the game's classes, turns typed commands into key presses and button
// clicks, and prints what the screen shows after each one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "commands: new, load, quit, retry, next, lobby, left N, right N, wait N, jump";

    static MenuManager menuManager;

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Console.WriteLine(Start());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    public static string Start()
    {
        Engine.scenes["MenuScene"] = BuildMenuScene;
        Engine.scenes["GameScene"] = BuildGameScene;
        SceneManager.LoadScene("MenuScene");
        Engine.Step();
        return Status();
    }

    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        int frames = words.Length > 1 && int.TryParse(words[1], out int n) ? Math.Max(1, n) : 1;
        bool menu = Engine.scene == "MenuScene";
        GameManager gm = GameManager.Instance;
        bool over = !menu && gm.gameOverPopUp.activeSelf;
        bool clear = !menu && gm.gameClearPopUp.activeSelf;
        var buttons = new Dictionary<string, Action>
        {
            ["new"] = menu ? menuManager.NewGame : null,
            ["load"] = menu ? menuManager.LoadGamde : null,
            ["quit"] = DataManager.Instance.Quit,
            ["retry"] = over ? gm.ReTry : null,
            ["next"] = clear ? gm.NextStage : null,
            ["lobby"] = over || clear ? gm.GotoLobby : null,
        };

        if (buttons.TryGetValue(command, out Action button))
        {
            if (button == null)
            {
                return "no such button now";
            }
            button();
            frames = 1;
        }
        else if (command == "jump")
        {
            Input.Press(KeyCode.Space);
            frames = 1;
        }
        else if (command != "left" && command != "right" && command != "wait")
        {
            return Usage;
        }
        Input.SetAxis("Horizontal", command == "left" ? -1 : command == "right" ? 1 : 0);
        Engine.Step(frames);
        return Status();
    }

    static string Status()
    {
        string status = Engine.scene + " | stage " + DataManager.Instance.currentStage;
        if (Engine.scene != "GameScene")
        {
            return status;
        }
        GameManager gm = GameManager.Instance;
        StageManager sm = StageManager.Instance;
        GameObject player = sm.player;
        string popups = (gm.gameOverPopUp.activeSelf ? " gameover" : "") + (gm.gameClearPopUp.activeSelf ? " clear" : "")
            + (gm.gameAllClearPopUp.activeSelf ? " allclear" : "");
        return status
            + " | player " + (player == null ? "gone" : (Vector2)player.transform.position + " "
                + player.GetComponent<PlayerController>().ps + " " + player.GetComponent<SpriteRenderer>().sprite?.name)
            + " | coins " + sm.coinTx.text
            + " | flag " + (sm.endFlag.activeSelf ? "on" : "off")
            + " | popups" + (popups == "" ? " none" : popups);
    }

    static void BuildMenuScene()
    {
        DataManager dm = new GameObject("DataManager").AddComponent<DataManager>();
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        prefabs.transform.parent = dm.transform;
        dm.list = new List<Stage>();
        for (int i = 0; i < 4; i++)
        {
            dm.list.Add(BuildStagePrefab(i, prefabs.transform));
        }
        menuManager = new GameObject("MenuManager").AddComponent<MenuManager>();
    }

    static void BuildGameScene()
    {
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.gameClearPopUp = Hidden("GameClearPopUp");
        gm.gameOverPopUp = Hidden("GameOverPopUp");
        gm.gameAllClearPopUp = Hidden("GameAllClearPopUp");
        gm.fadeImg = Hidden("FadeImg").AddComponent<Image>();

        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.clips = new[] { "coin", "flagOn", "flag", "jump" }.Select(n => new AudioClip { name = n }).ToArray();

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        PlayerController pc = player.AddComponent<PlayerController>();
        pc.speed = 5;
        pc.playerSprites = new PlayerSprites
        {
            idle = new SpriteInformation { spriteArr = Sprites("idle", 2), isLoop = true },
            move = new SpriteInformation { spriteArr = Sprites("move", 4), isLoop = true },
            jump = new SpriteInformation { spriteArr = Sprites("jump", 4) },
            die = new SpriteInformation { spriteArr = Sprites("die", 1) },
            drop = new SpriteInformation { spriteArr = Sprites("drop", 1) },
        };

        StageManager sm = new GameObject("StageManager").AddComponent<StageManager>();
        sm.coinTx = new GameObject("CoinText").AddComponent<Text>();
        sm.player = player;
    }

    static Stage BuildStagePrefab(int i, Transform holder)
    {
        Transform root = Child("Stage" + i, holder, 0, 0);
        Stage stage = root.gameObject.AddComponent<Stage>();
        stage.playerInitPos = new Vector2(0, 1);

        Transform block = Child("Block", Child("Blocks", root, 0, 0), 7, -0.5f);
        block.gameObject.tag = "Block";
        Box(block, 30, 1, false);

        Transform coins = Child("Coins", root, 0, 0);
        for (int k = 0; k <= i; k++)
        {
            Transform coin = Child("Coin" + k, coins, 2 + 2 * k, 0.5f);
            // The engine's loader fills the private serialized field the same way.
            typeof(Coin).GetField("coinSprite", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(coin.gameObject.AddComponent<Coin>(), Sprites("coin", 2));
            coin.gameObject.AddComponent<SpriteRenderer>();
            Box(coin, 0.5f, 0.5f, true);
        }

        Transform flags = Child("Flags", root, 0, 0);
        Transform endFlag = Child("EndFlag", flags, 18, 0.5f);
        endFlag.gameObject.SetActive(false);
        endFlag.gameObject.AddComponent<EndFlag>().flagType = FlagType.EndGame;
        Box(endFlag, 1, 1, true);
        Transform teleport = Child("TeleportFlag", flags, 10, 0.5f);
        TeleportFlag tf = teleport.gameObject.AddComponent<TeleportFlag>();
        tf.flagType = FlagType.Teleport;
        tf.targetPos = new[] { new Vector2(15, 1), new Vector2(5, 1) };
        Box(teleport, 1, 1, true);

        Transform enemyT = Child("Enemy", Child("Enemies", root, 0, 0), -4, 0.5f);
        Enemy enemy = enemyT.gameObject.AddComponent<Enemy>();
        enemy.pos = new EnemyTartetPos { pos = new[] { new Vector2(-5, 0.5f), new Vector2(-3, 0.5f) } };
        enemy.speed = 2;
        enemy.enemyDir = EnemyDir.Left;
        enemy.spriteAni = Sprites("enemy", 2);
        enemyT.gameObject.AddComponent<SpriteRenderer>();
        Box(enemyT, 1, 1, true);
        return stage;
    }

    static GameObject Hidden(string name)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    static Transform Child(string name, Transform parent, float x, float y)
    {
        Transform t = new GameObject(name).transform;
        t.parent = parent;
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }

    static void Box(Transform t, float width, float height, bool trigger)
    {
        BoxCollider2D box = t.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    // Blank placeholder art: sprites that carry only a name such as idle0.
    static Sprite[] Sprites(string set, int count)
    {
        return Enumerable.Range(0, count).Select(k => new Sprite { name = set + k }).ToArray();
    }
}
