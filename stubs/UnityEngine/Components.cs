// Stands in for the Unity engine: components that keep what they are given (no rendering or sound
// output), input, time, logging and scene loading.
using System;

namespace UnityEngine {
    public class Sprite : Object {
    }

    public class AudioClip : Object {
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class LineRenderer : Component {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Animator : Component {
        public string lastTrigger;

        public void SetTrigger(string name) { lastTrigger = name; }
    }

    /// <summary>A circle in x and y; overlaps send OnTriggerEnter2D and OnTriggerExit2D.</summary>
    public class Collider2D : Component {
        public float radius = 0.4f;
    }

    /// <summary>Screen units are world units here.</summary>
    public class Camera : Component {
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public enum KeyCode { None, Escape }

    public static class Input {
        internal static KeyCode keyDown;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    public static class Application {
        internal static bool quitRequested;

        public static void Quit() { quitRequested = true; }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Every frame is 1/60 s of game time.</summary>
    public static class Time {
        public static float deltaTime => 1f / 60;
        internal static float time => Host.frame / 60f;
    }

    public class WaitForSeconds {
        public readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

namespace UnityEngine.UI {
    public class Image : Component {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>Takes effect at the end of the frame; an unknown name is an error.</summary>
        public static void LoadScene(string sceneName) {
            if (!Host.scenes.ContainsKey(sceneName)) {
                throw new ArgumentException("Scene '" + sceneName + "' is not registered.");
            }
            Host.pendingScene = sceneName;
        }
    }
}
