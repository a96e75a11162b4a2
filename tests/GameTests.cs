/*
 * Drives the game through Host.Play lines as a player would, then checks the scene by object name,
 * component and static engine state. The helpers read the player's position, score text and
 * material name; Take steers onto a chosen pickup and runs past it. Setup runs before each test,
 * and since engine state is static, each test starts from a fresh main menu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        Host.Setup();
    }

    static string Play(string line) => Host.Play(line);
    static GameObject Find(string name) => Host.Find(name);
    static Vector3 Player => Find("Player").transform.position;
    static string Score => Find("Score").GetComponent<Text>().text;
    static string PlayerColor => Find("Player").GetComponent<MeshRenderer>().material.name;
    static List<Transform> Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).ToList();
    static Color Gate(Transform plane) => plane.GetChild(3).GetComponent<Light>().color;

    static void SetScore(int score)
    {
        // Sets PlayerController's private score field by reflection, skipping the play that would
        // earn it.
        typeof(PlayerController).GetField("score", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Find("Player").GetComponent<PlayerController>(), score);
    }

    // Steers onto the oldest plane's pickup at z whose colour is, or is not, the player's, and runs past it.
    static string Take(float z, bool own)
    {
        // Worked case from the start: the tilt frame moves x straight to the pickup's lane and z
        // to 0.2. Then (int)((30 + 1 - 0.2) / 0.2), about 154 frames of 0.2, carry z to about 31,
        // past the range 29 to 31 where the boxes overlap. This holds only at speed factor 1.
        Transform pickup = Children(Find("Track").transform.GetChild(0)).First(p => p.position.z == z && (p.gameObject.tag == PlayerColor) == own);
        Play("tilt=" + (pickup.position.x - Player.x));
        return Play(((int)((z + 1 - Player.z) / 0.2f)).ToString());
    }

    [Fact]
    public void StartFromMainMenu()
    {
        Play("StartGameScene 2");
        Assert.Equal("GameScene", SceneManager.activeScene);
        Assert.Equal(new float[] { 0, 100, 200 }, Children(Find("Track").transform).Select(p => p.position.z));
        Assert.Equal("0", Score);
        Assert.True(Find("Player").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void OptionsPanels()
    {
        Assert.False(Find("Options").activeInHierarchy);
        foreach ((string click, string panel, bool shown) in new[] { ("optionsBtnListenner", "Options", true), ("showHowTo", "HowTo", true), ("hideHowTo", "HowTo", false), ("showCredits", "Credits", true), ("hideCredits", "Credits", false), ("hideOptions", "Options", false) })
        {
            Play(click);
            Assert.Equal(shown, Find(panel).activeInHierarchy);
        }
    }

    [Fact]
    public void MuteLastsAcrossScenes()
    {
        OptionsMenuController options = Find("Options").GetComponent<OptionsMenuController>();
        Play("toggleSound");
        Assert.Equal(("Unmute Sound", 0f, false), (options.muteText.text, AudioListener.volume, options.getSound()));
        Play("toggleSound");
        Assert.Equal(("Mute Sound", 1f, true), (options.muteText.text, AudioListener.volume, options.getSound()));
        Play("toggleSound");
        Play("StartGameScene 2");
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void RunAndSteerWithinTheTrack()
    {
        Play("StartGameScene 2");
        // Each frame adds 0.2 to z and Horizontal=1 adds 0.1 to x, so ten frames then the tilt
        // frame give z 2.2 and x 1.0 + 0.5 = 1.5; the tilts of 10 and -20 are held at ±4.2.
        Play("Horizontal=1 10");
        Play("tilt=0.5");
        Assert.Equal(1.5f, Player.x, 3);
        Assert.Equal(2.2f, Player.z, 3);
        Assert.Equal(0, Find("MainCamera").transform.position.x);
        Assert.Equal(0, Find("TopCamera").transform.position.x);
        Play("tilt=10");
        Assert.Equal(4.2f, Player.x);
        Play("Horizontal=-1 tilt=-20");
        Assert.Equal(-4.2f, Player.x);
    }

    [Theory]
    [InlineData(49, 1)]
    [InlineData(50, 2)]
    [InlineData(100, 4)]
    public void SpeedsDoubleEveryFiftyPoints(int score, float factor)
    {
        Play("StartGameScene 2");
        SetScore(score);
        Play("Horizontal=1");
        Vector3 before = Player;
        Play("Horizontal=1");
        // Whole steps of 50 double the speed: 49 stays at factor 1, 50 gives 2 and 100 gives 4.
        Assert.Equal(0.2f * factor, Player.z - before.z, 3);
        Assert.Equal(0.1f * factor, Player.x - before.x, 3);
    }

    [Fact]
    public void EndlessTrack()
    {
        Play("StartGameScene 2");
        // x 1.5 is 1.5 from the lanes at 0 and 3, beyond the 1 a pickup needs but inside the
        // gate's 5.5, so the run meets gates and no pickups.
        Play("tilt=1.5");
        // 1100 frames bring z to about 220, inside the plane at 200, so the track has moved on by
        // two planes.
        Play("1100");
        Assert.Equal(new float[] { 200, 300, 400 }, Children(Find("Track").transform).Select(p => p.position.z));
    }

    [Fact]
    public void EachGateDiffersFromTheOneBefore()
    {
        Play("StartGameScene 2");
        List<Transform> planes = Children(Find("Track").transform);
        List<Color> gates = planes.Select(Gate).ToList();
        Play("tilt=1.5");
        // 25 × 100 frames cover 500 units of z, so five planes join the starting three, giving
        // eight gates.
        for (int i = 0; i < 25; i++)
        {
            Play("100");
            Transform newest = Children(Find("Track").transform).Last();
            if (!planes.Contains(newest))
            {
                planes.Add(newest);
                gates.Add(Gate(newest));
            }
        }
        Assert.Equal(8, gates.Count);
        Assert.Equal(Color.green, gates[0]);
        for (int i = 1; i < gates.Count; i++)
        {
            Assert.NotEqual(gates[i - 1], gates[i]);
        }
    }

    [Fact]
    public void Pickups()
    {
        Play("StartGameScene 2");
        Assert.EndsWith("sounds: collect", Take(30, true));
        Assert.Equal("10", Score);
        // From about z 31, 200 frames pass the gate at 60, so Take reads the player's colour
        // afresh before picking a wrong one at 80.
        Play("200");
        Assert.EndsWith("sounds: hit", Take(80, false));
        Assert.Equal("5", Score);
    }

    [Fact]
    public void ColorGates()
    {
        Play("StartGameScene 2");
        Color second = Gate(Find("Track").transform.GetChild(1));
        Play("tilt=1.5");
        // 300 frames reach about z 60.2, through the first gate, turning the player Green; 500
        // more pass the second plane's gate at 160, whose colour was read before the track
        // changed.
        Assert.EndsWith("sounds: colorChange", Play("300"));
        Assert.Equal("Green", PlayerColor);
        Play("500");
        Assert.Equal(second.Equals(Color.red) ? "Red" : "Blue", PlayerColor);
    }

    [Fact]
    public void ZeroIsFatalOnlyAfterAWrongPickup()
    {
        Play("StartGameScene 2");
        // A hundred frames at score 0 with no pickup leave the death menu hidden, so zero is fatal
        // only when a wrong pickup brings the score there.
        Play("100");
        Assert.False(Find("DeathMenu").activeInHierarchy);
        SetScore(1);
        Take(30, false);
        Assert.Equal("0", Score);
        Assert.True(Find("DeathMenu").activeInHierarchy);
    }

    [Fact]
    public void DeathRestartAndQuit()
    {
        Play("StartGameScene 2");
        Take(30, false);
        float z = Player.z;
        // Cancel while dead neither moves the player nor opens the pause menu.
        Play("Cancel 100");
        Assert.Equal(z, Player.z);
        Assert.True(Find("DeathMenu").activeInHierarchy);
        Assert.False(Find("PauseMenu").activeInHierarchy);
        Assert.False(Find("Player").GetComponent<AudioSource>().isPlaying);
        Play("Restart 2");
        Assert.Equal(0, Player.z);
        Assert.False(Find("DeathMenu").activeInHierarchy);
        Play("Quit");
        Assert.True(Application.quit);
    }

    [Fact]
    public void PauseResumeRestartAndQuit()
    {
        Play("StartGameScene 2");
        foreach (string pause in new[] { "Cancel", "pauseBtnListenner" })
        {
            Play(pause);
            float z = Player.z;
            Play("50");
            Assert.Equal(z, Player.z);
            Assert.True(Find("PauseMenu").activeInHierarchy);
            Assert.False(Find("Player").GetComponent<AudioSource>().isPlaying);
            // Each way to pause is undone by its matching way to resume.
            Play(pause == "Cancel" ? "Cancel" : "resumeBtnListenner");
            Play("10");
            Assert.True(Player.z > z);
            Assert.False(Find("PauseMenu").activeInHierarchy);
        }
        Play("pauseBtnListenner");
        Play("restartBtnListenner 2");
        Assert.Equal(0, Player.z);
        Play("quitBtnListenner");
        Assert.True(Application.quit);
    }

    [Fact]
    public void CameraSwitch()
    {
        Play("StartGameScene 2");
        foreach (bool main in new[] { false, true })
        {
            // Each press toggles, so the first shows the top camera and the second the main one,
            // each listener following its camera.
            Play("Camera");
            Assert.Equal((main, main), (Find("MainCamera").activeSelf, Find("MainCamera").GetComponent<AudioListener>().enabled));
            Assert.Equal((!main, !main), (Find("TopCamera").activeSelf, Find("TopCamera").GetComponent<AudioListener>().enabled));
        }
    }
}
