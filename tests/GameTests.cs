/*
 * xUnit makes a fresh instance for every test, and its constructor deletes the settings file and
 * rebuilds the scene, so the options load their defaults and the clock stands at one frame. Tests
 * drive the game with Program.Command or single Engine.Frame calls, then read scene objects
 * directly or the console text that Output captures. The scene, the clock and the settings file
 * are shared static or on-disk state, which only that constructor resets.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test plays the example's scene, built anew, through the commands the example reads.
public class GameTests {
    /// <summary>
    /// This is refreshed by Start after each rebuild, because BuildScene makes a new set of
    /// objects.
    /// </summary>
    GameHandler game;
    Transform aliens;

    public GameTests() {
        PlayerPrefs.DeleteAll();
        Start();
    }

    void Start() {
        Program.BuildScene();
        game = GameObject.Find("Player").GetComponent<GameHandler>();
        aliens = game.Aliens.transform;
    }

    static string Output(Action action) {
        StringWriter writer = new StringWriter();
        TextWriter console = Console.Out;
        // Console.Out is swapped only around the action, so Debug.Log sound lines and wait's state
        // line land in the returned text.
        Console.SetOut(writer);
        action();
        Console.SetOut(console);
        return writer.ToString();
    }

    // A player shot, as PlayerController makes them, placed on the target.
    void Shoot(Transform target) {
        UnityEngine.Object.Instantiate(game.GetComponent<PlayerController>().BulletPrefab).transform.position = target.position;
        Engine.Frame(1f / 60);
    }

    string Score => game.ScoreHandle.ScoreText.text;
    float PlayerX => game.transform.position.x;
    Sprite Box(string name) => GameObject.Find(name).GetComponent<Image>().sprite;

    [Fact]
    public void HoldingFireScoresAndPrintsTheState() {
        Program.Command("press 3");
        string line = Output(() => Program.Command("wait 3"));
        int shown = aliens.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        Assert.NotEqual("0", Score);
        Assert.True(shown < 18);
        // 3.02 is 181 frames / 60: BuildScene's first frame plus the 180 frames of wait 3. Last
        // skips any sound lines printed earlier.
        Assert.Equal($"time 3.02 score {Score} invaders {shown} ship hidden x 0.00", line.Trim().Split('\n').Last());
    }

    [Fact]
    public void FormationTurnsAndDropsAtTheEdge() {
        // After seven seconds the formation is expected to have turned at an edge. The next second
        // then takes it left, and a y one StepSize below the starting 1 means it dropped once.
        Program.Command("wait 7");
        float x = aliens.position.x;
        Program.Command("wait 1");
        Assert.True(aliens.position.x < x);
        Assert.Equal(1 - game.StepSize, aliens.position.y, 3);
        Assert.Equal("Move", aliens.Cast<Transform>().First().GetComponent<Animator>().state);
    }

    [Fact]
    public void NewWaveStartsOnceEveryInvaderIsHidden() {
        Program.Command("wait 1");
        aliens.Cast<Transform>().ToList().ForEach(t => t.gameObject.SetActive(false));
        // One frame is enough: GameHandler finds no shown invader, puts Aliens back at its start x
        // of 0 and shows every invader.
        Engine.Frame(1f / 60);
        Assert.All(aliens.Cast<Transform>(), t => Assert.True(t.gameObject.activeSelf));
        Assert.Equal(0, aliens.position.x);
    }

    [Fact]
    public void InvaderShotFallsAndIsGoneBelowBottomPanel() {
        // This shot already exists because BuildScene's first frame ran GameHandler.Update past
        // its zero NextFire.
        Transform shot = GameObject.Find("AlienShot(Clone)").transform;
        Program.Command("wait 2.5");
        float y = shot.position.y;
        Program.Command("wait 0.5");
        Assert.True(y < game.BottomPanel.transform.position.y);
        // An unchanged y means the shot is no longer moved, because Frame moves only bodies still
        // in the scene's list.
        Assert.Equal(y, shot.position.y);
    }

    [Fact]
    public void HeldButtonsMoveThePlayerInsideTheView() {
        Program.Command("press 1");
        Program.Command("wait 0.5");
        Program.Command("release 1");
        float x = PlayerX;
        Program.Command("wait 0.5");
        // Thirty frames at 5 units a second move the player 2.5 left. The second check shows that
        // a released button stops it, and two more held seconds pin it at -16 / 9 × 5 ≈ -8.89.
        Assert.Equal(-2.5f, x, 1);
        Assert.Equal(x, PlayerX);
        Program.Command("press 1");
        Program.Command("wait 2");
        Assert.Equal(-16f / 9 * 5, PlayerX, 3);
    }

    [Fact]
    public void ShotsRiseAndAreGoneAboveTopPanel() {
        game.transform.position = new Vector3(-8, -4);
        Program.Command("press 3");
        Engine.Frame(1f / 60);
        Transform shot = GameObject.Find("PlayerShot(Clone)").transform;
        Program.Command("wait 1.5");
        float y = shot.position.y;
        Program.Command("wait 0.5");
        Assert.True(y > game.TopPanel.transform.position.y);
        Assert.Equal(y, shot.position.y);
        // Fire is still held, so a newer shot is found once the first has gone.
        Assert.NotSame(shot, GameObject.Find("PlayerShot(Clone)").transform);
    }

    [Fact]
    public void InvaderHitScoresOnceUntilShownAgain() {
        Transform alien = aliens.Cast<Transform>().First();
        Program.Command("press 3");
        Engine.Frame(1f / 60);
        GameObject.Find("PlayerShot(Clone)").transform.position = alien.position;
        Assert.Contains("Sound: AlienImpact", Output(() => Engine.Frame(1f / 60)));
        Assert.Equal("Explode", alien.GetComponent<Animator>().state);
        Shoot(alien);
        Assert.True(alien.gameObject.activeSelf);
        Program.Command("wait 0.2");
        // A score of ten after two hits shows that the shot into the exploding invader did not
        // score again.
        Assert.Equal("10", Score);
        Assert.False(alien.gameObject.activeSelf);
        alien.gameObject.SetActive(true);
        Shoot(alien);
        Assert.Equal("20", Score);
    }

    [Fact]
    public void ShipComesBackAfterTheDelayStepsWithSoundAndScores100() {
        Transform ship = game.Ship.transform;
        Program.Command("wait 4.9");
        Assert.False(game.Ship.activeSelf);
        float x = 0;
        string output = Output(() => { Program.Command("wait 0.5"); x = ship.position.x; Program.Command("wait 0.5"); });
        Assert.NotEqual(x, ship.position.x);
        Assert.Contains("Sound: ShipMove1", output);
        Assert.Contains("Sound: ShipKilled", Output(() => Shoot(ship)));
        Assert.Equal("100", Score);
    }

    [Fact]
    public void FirstRunSavesTheDefaults() {
        // The first run saves three pairs and no ChkMute pair; the first click on mute appends
        // one, as the mute test checks.
        Assert.Equal("ChkMovement:true;ChkShipSound:true;ChkRenderBackground:true", PlayerPrefs.GetString("Settings"));
        Assert.Equal(new[] { "Checked", "Checked", "Checked", "Unchecked" },
            new[] { "ChkMovement", "ChkShipSound", "ChkRenderBackground", "ChkMute" }.Select(n => Box(n).name));
    }

    [Fact]
    public void UncheckingSilencesTheShipAndHidesTheBackground() {
        Program.Command("click ChkShipSound");
        Program.Command("click ChkRenderBackground");
        Assert.Equal("ChkMovement:true;ChkShipSound:false;ChkRenderBackground:false", PlayerPrefs.GetString("Settings"));
        Assert.False(game.Options.ShipSound);
        Assert.DoesNotContain("ShipMove1", Output(() => Program.Command("wait 6")));
        Assert.True(game.Ship.activeSelf);
        Assert.False(game.Background.activeSelf);
    }

    [Fact]
    public void FirstClickOnMuteSavesTrueAndSilencesHits() {
        Program.Command("click ChkMute");
        Assert.EndsWith(";ChkMute:true", PlayerPrefs.GetString("Settings"));
        Assert.Equal("Checked", Box("ChkMute").name);
        Assert.True(game.Options.Mute);
        Assert.DoesNotContain("Sound", Output(() => Shoot(aliens.Cast<Transform>().First())));
        Assert.Equal("10", Score);
    }

    [Fact]
    public void MalformedPairIsSkipped() {
        // ChkShipSound has no colon, so that pair is the malformed one. Start rebuilds the scene
        // so the options read these settings.
        PlayerPrefs.SetString("Settings", "ChkMovement:false;ChkShipSound;ChkRenderBackground:false");
        Start();
        Assert.False(game.Options.Movement);
        Assert.False(game.Options.Background);
        Assert.Equal("Unchecked", Box("ChkShipSound").name);
    }
}
