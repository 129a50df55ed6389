// The example that plays the engine's part, not the engine: it builds the game scene in code, runs
// the frame loop at 60 frames a second and delivers the player's input read from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// Command picks one of these by Key, and First throws InvalidOperationException for a key that
    /// no button has.
    /// </summary>
    static CustomButton[] Buttons;
    /// <summary>
    /// This OptionHandler is shared with GameHandler and SoundManager, so a click sent through
    /// Command changes what both of them read.
    /// </summary>
    static OptionHandler Options;

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates that the stub turns
    /// into an offset from the parent. The first invader, asked for (-3, 1) under Aliens at (0, 1),
    /// gets localPosition (-3, 0).
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null) {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// An inactive prefab neither moves, collides nor updates; only its Instantiate copies, which
    /// come out active, do.
    /// </summary>
    static GameObject Shot(string name, string tag) {
        GameObject shot = Make(name, 0, 0);
        shot.SetActive(false);
        shot.tag = tag;
        shot.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.3f);
        shot.AddComponent<Rigidbody2D>();
        return shot;
    }

    public static void BuildScene() {
        // Clearing first lets the scene be built again, as every test does, with no objects left
        // over and the clock back at zero.
        Engine.Clear();
        Make("Main Camera", 0, 0).AddComponent<Camera>();
        GameObject player = Make("Player", 0, -4);
        player.tag = "Player";
        GameHandler game = player.AddComponent<GameHandler>();
        PlayerController control = player.AddComponent<PlayerController>();
        player.AddComponent<AudioSource>();
        SoundManager sound = game.SoundManager = player.AddComponent<SoundManager>();
        sound.AlienImpact = new AudioClip { name = "AlienImpact" };
        sound.ShipMove1 = new AudioClip { name = "ShipMove1" };
        sound.ShipKilled = new AudioClip { name = "ShipKilled" };
        game.ScoreHandle = player.AddComponent<ScoreHandler>();
        game.ScoreHandle.ScoreText = Make("Score", 0, 4.8f).AddComponent<Text>();
        game.TopPanel = Make("TopPanel", 0, 4.5f);
        game.BottomPanel = Make("BottomPanel", 0, -4.5f);
        game.Aliens = Make("Aliens", 0, 1);
        // Three rows of six make 18 invaders, at x from -3 to 3 and y from 1 to 2.6. They are all
        // children of Aliens, so moving Aliens moves them together.
        for (int row = 0; row < 3; row++) {
            for (int column = 0; column < 6; column++) {
                GameObject alien = Make("Alien", column * 1.2f - 3, row * 0.8f + 1, game.Aliens.transform);
                alien.AddComponent<AlienHandler>();
                alien.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.6f);
                alien.AddComponent<Animator>();
            }
        }
        game.Ship = Make("Ship", 0, 4.3f);
        game.Ship.AddComponent<AlienShipHandler>();
        game.Ship.AddComponent<BoxCollider2D>().size = new Vector2(1, 0.5f);
        Make("ShipSprite", 0, 4.3f, game.Ship.transform).AddComponent<Animator>();
        control.BulletPrefab = Shot("PlayerShot", "Player");
        control.BulletPrefab.AddComponent<BulletHandler>();
        game.AlienBulletPrefab = Shot("AlienShot", "Untagged");
        game.AlienBulletPrefab.AddComponent<AlienBulletHandler>();
        Buttons = new CustomButton[3];
        for (int i = 0; i < Buttons.Length; i++) {
            Buttons[i] = Make("Button" + (i + 1), 0, -4.8f).AddComponent<CustomButton>();
            // Keys run from 1 to 3, so they match the numbers given to press and release.
            Buttons[i].Key = i + 1;
        }
        GameObject panel = Make("Options", 0, 0);
        Options = game.Options = sound.Options = panel.AddComponent<OptionHandler>();
        Options.Checked = new Sprite { name = "Checked" };
        Options.Unchecked = new Sprite { name = "Unchecked" };
        foreach (string name in new[] { "ChkMovement", "ChkShipSound", "ChkRenderBackground", "ChkMute" }) {
            Make(name, 0, 0, panel.transform).AddComponent<Image>().sprite = Options.Unchecked;
        }
        game.Background = Make("Background", 0, 0);
        // The first frame starts the scene, as the engine does before any input arrives.
        Engine.Frame(1f / 60);
    }

    /// <summary>press K, release K, click NAME or wait S; wait prints one line of the game's state.</summary>
    public static void Command(string line) {
        // An empty line or an unknown first word does nothing, while a known word with no argument
        // throws IndexOutOfRangeException.
        string[] words = line.Split(' ');
        if (words[0] == "press") {
            Buttons.First(b => b.Key == int.Parse(words[1])).OnPointerDown(new PointerEventData());
        } else if (words[0] == "release") {
            Buttons.First(b => b.Key == int.Parse(words[1])).OnPointerUp(new PointerEventData());
        } else if (words[0] == "click") {
            // Find matches the exact name among active objects only, so a hidden or misspelt
            // checkbox passes null.
            Options.CheckedChanged(GameObject.Find(words[1]));
        } else if (words[0] == "wait") {
            // Seconds become whole frames by truncation: 2.5 gives 150 frames, and 0.01 gives none
            // and only prints. The invariant culture keeps the decimal point whatever the
            // machine's locale.
            for (int frames = (int)(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); frames > 0; frames--) {
                Engine.Frame(1f / 60);
            }
            GameObject player = GameObject.Find("Player");
            GameHandler game = player.GetComponent<GameHandler>();
            int shown = game.Aliens.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
            // Time.time includes BuildScene's first frame, so after wait 3 it shows 181 / 60,
            // printed as 3.02.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "time {0:0.00} score {1} invaders {2} ship {3} x {4:0.00}",
                Time.time, game.ScoreHandle.ScoreText.text, shown, game.Ship.activeSelf ? "shown" : "hidden", player.transform.position.x));
        }
    }

    static void Main() {
        BuildScene();
        string line;
        // ReadLine gives null at the end of input, which ends the program.
        while ((line = Console.ReadLine()) != null) {
            Command(line);
        }
    }
}
