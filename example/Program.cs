// The host's part, as the engine and its editor would do it: makes the assets, builds the two scenes
// and plays them from typed lines, one status line after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Reads standard input a line at a time, stopping at end of input or once Application.quit is set,
// and prints what Play returns for each line. Setup registers scene builders that capture one
// call's materials and track prefabs, then steps the engine into the main menu. Play turns a
// line's words into input, button clicks and a frame count, runs those frames and reads the scene
// back through Status. Shared state lives in the engine's static classes, so Setup must run before
// Play.
Host.Setup();
string line;
while (!Application.quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(Host.Play(line));
}

public static class Host
{
    static readonly string[] colors = { "Red", "Green", "Blue" };
    static readonly string[] panels = { "Options", "HowTo", "Credits", "MuteButton", "PauseMenu", "DeathMenu" };

    public static void Setup()
    {
        // Setup can run again after a session, so these are put back: a quit left set would end
        // the read loop and every frame loop at once, and a mute would carry over.
        Application.quit = false;
        AudioListener.volume = 1;
        Material[] materials = colors.Select(c => new Material { name = c }).ToArray();
        // These prefabs are made outside any scene build, so Engine.All never lists them; Register
        // overwrites earlier builders, so each Setup call's scenes use its own materials and
        // planes.
        GameObject[] planes = { Plane(0), Plane(1), Plane(2) };

        SceneManager.Register("MainMenu", () =>
        {
            OptionsMenuController options = Make("Options").AddComponent<OptionsMenuController>();
            Make("MainMenu").AddComponent<MainMenuController>().optionsMenuController = options;
            options.howTo = Make("HowTo", 0, 0, options.gameObject);
            options.credits = Make("Credits", 0, 0, options.gameObject);
            options.muteText = Make("MuteButton", 0, 0, options.gameObject).AddComponent<Text>();
        });

        SceneManager.Register("GameScene", () =>
        {
            GameObject player = Make("Player");
            PlayerController playerController = player.AddComponent<PlayerController>();
            playerController.speed = 5;
            playerController.zSpeed = 10;
            playerController.redMaterial = materials[0];
            playerController.greenMaterial = materials[1];
            playerController.blueMaterial = materials[2];
            player.AddComponent<AudioSource>().Play();
            player.AddComponent<MeshRenderer>().material = materials[0];
            player.AddComponent<BoxCollider>();

            CameraController cameras = Make("Cameras").AddComponent<CameraController>();
            // Both cameras are children of the player and move with it; these world positions are
            // taken while the player is at the origin, so the main camera starts 6 behind it on z.
            cameras.mainCamera = Make("MainCamera", 0, -6, player);
            cameras.topCamera = Make("TopCamera", 0, 0, player);
            cameras.mainCamera.AddComponent<AudioListener>();
            cameras.topCamera.AddComponent<AudioListener>();

            PlaneController track = Make("Track").AddComponent<PlaneController>();
            track.planePrefab = planes[0];
            track.planePrefab1 = planes[1];
            track.planePrefab2 = planes[2];

            playerController.pauseMenuController = Make("PauseMenu").AddComponent<PauseMenuController>();
            playerController.pauseMenuController.playerController = playerController;
            playerController.deathMenuController = Make("DeathMenu").AddComponent<DeathMenuController>();
            playerController.deathMenuController.playerController = playerController;

            SoundController sound = Make("Sound").AddComponent<SoundController>();
            sound.gameObject.AddComponent<AudioSource>();
            sound.collect = new AudioClip { name = "collect" };
            sound.hit = new AudioClip { name = "hit" };
            sound.colorChange = new AudioClip { name = "colorChange" };
            playerController.soundController = sound;
            playerController.text = Make("Score").AddComponent<Text>();
        });

        // The first frame loads the main menu, the second shows it.
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        Engine.Frame();
        // Drops clips recorded in the setup frames, so the first status line lists only sounds
        // from its own frames.
        AudioSource.played.Clear();
    }

    /// <summary>
    /// Every tag equals the name, so FindGameObjectWithTag can reach any built object; x and z are
    /// world coordinates, as SetParent keeps the world position.
    /// </summary>
    static GameObject Make(string name, float x = 0, float z = 0, GameObject parent = null)
    {
        GameObject o = new GameObject(name) { tag = name };
        o.transform.position = new Vector3(x, 0, z);
        if (parent != null)
        {
            o.transform.SetParent(parent.transform);
        }
        return o;
    }

    // A prefab 100 long: a row of pickups across the lanes at z = 30, the gate at z = 60 as the
    // third-from-last child, then two more pickups at z = 80; each prefab orders the colours anew.
    static GameObject Plane(int order)
    {
        GameObject plane = new GameObject("Plane");
        for (int i = 0; i < 6; i++)
        {
            // Lanes come from 3 * (i % 3) - 3: x -3, 0, 3 for i = 0, 1, 2 and x 0, 3 for i = 4, 5.
            // With order 1 the colours run Green, Blue, Red at z 30 and Blue, Red at z 80.
            GameObject child = i == 3 ? Make("ColorChange", 0, 60, plane) : Make(colors[(order + i) % 3], 3 * (i % 3) - 3, i < 3 ? 30 : 80, plane);
            child.AddComponent<BoxCollider>();
        }
        GameObject gate = plane.transform.GetChild(3).gameObject;
        gate.AddComponent<Light>().color = Color.green;
        // Overlap adds both sizes, so against the player's unit box the gate is met whenever the x
        // gap is under 5.5, which covers all three lanes, while a pickup needs a gap under 1.
        gate.GetComponent<BoxCollider>().size = new Vector3(10, 1, 1);
        return plane;
    }

    public static GameObject Find(string name)
    {
        return Engine.All().FirstOrDefault(o => o.name == name);
    }

    public static string Play(string line)
    {
        // Axes and tilt last only for this line's frames; a typed button is down only in the first
        // frame, as each Frame clears buttonsDown.
        Input.axes.Clear();
        Input.acceleration = new Vector3();
        int frames = 1;
        // Clicks run at once as they are read, before any frame; the last number sets the frame
        // count, default one, so Horizontal=1 10 holds the axis for ten frames.
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = word.Split('=');
            if (word == "Cancel" || word == "Camera")
            {
                Input.buttonsDown.Add(word);
            }
            else if (pair.Length == 2)
            {
                float value = float.Parse(pair[1], CultureInfo.InvariantCulture);
                if (pair[0] == "tilt")
                {
                    Input.acceleration = new Vector3(value, 0, 0);
                }
                else
                {
                    Input.axes[pair[0]] = value;
                }
            }
            else if (int.TryParse(word, out int count))
            {
                frames = count;
            }
            else
            {
                Click(word);
            }
        }
        for (int i = 0; i < frames && !Application.quit; i++)
        {
            Engine.Frame();
        }
        return Status();
    }

    // A click on the button that the editor wires to this public method.
    static void Click(string method)
    {
        // Scans objects in scene order, looks only at each one's first MonoBehaviour and only at
        // public parameterless methods its own class declares, and runs the first match. Hidden
        // objects are searched too; a word matching nothing does nothing.
        foreach (MonoBehaviour behaviour in Engine.All().Select(o => o.GetComponent<MonoBehaviour>()).Where(b => b != null))
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (info != null)
            {
                info.Invoke(behaviour, null);
                return;
            }
        }
    }

    static string Status()
    {
        List<string> parts = new List<string> { SceneManager.activeScene };
        GameObject player = Find("Player");
        if (player != null)
        {
            Vector3 p = player.transform.position;
            parts.Add(FormattableString.Invariant($"x {p.x:0.00} z {p.z:0.00}"));
            parts.Add($"score {Find("Score").GetComponent<Text>().text} {player.GetComponent<MeshRenderer>().material.name}");
            parts.Add("music " + (player.GetComponent<AudioSource>().isPlaying ? "on" : "off"));
            parts.Add("camera " + (Find("MainCamera").activeSelf ? "main" : "top"));
        }
        parts.Add("volume " + AudioListener.volume);
        parts.Add("shown: " + string.Join(", ", Engine.All().Where(o => panels.Contains(o.name) && o.activeInHierarchy).Select(o => o.GetComponent<Text>()?.text ?? o.name)));
        parts.Add("sounds: " + string.Join(", ", AudioSource.played));
        // Cleared so each line lists only sounds played since the previous status.
        AudioSource.played.Clear();
        return string.Join(" | ", parts);
    }
}
