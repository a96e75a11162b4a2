// Stand-in for the Unity engine, which can't be had here: values, input, sound, lights and the UI text.
// It plays no sound: PlayOneShot records the clip's name for the host to show.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    // A struct, so Equals compares by value.
    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color white => new Color(1, 1, 1);
    }

    /// <summary>
    /// The host sets a frame's input: buttons go down for that frame only; axes and acceleration hold until changed.
    /// </summary>
    public static class Input
    {
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration;

        public static bool GetButtonDown(string buttonName)
        {
            return buttonsDown.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }
    }

    public static class Time
    {
        // One fixed step a frame.
        public static float deltaTime => 0.02f;
    }

    public static class Application
    {
        public static bool quit;

        public static void Quit()
        {
            quit = true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public static readonly List<string> played = new List<string>();
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip.name);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class Light : Behaviour
    {
        public Color color;
    }

    public class Material : Object
    {
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string next;
        internal static bool building;
        public static string activeScene { get; private set; }

        /// <summary>The host registers how a scene is built, as the editor would hold it.</summary>
        public static void Register(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        public static void LoadScene(string sceneName)
        {
            next = sceneName;
        }

        // At the end of the frame every object of the current scene goes and the next is built.
        internal static void EndFrame()
        {
            if (next == null)
            {
                return;
            }
            Engine.roots = new List<GameObject>();
            activeScene = next;
            next = null;
            building = true;
            scenes[activeScene]();
            building = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
