// Stand-in for the Unity engine's values, settings, sound, animation and device services that the
// scripts call. What a device or the player would see (log, movie, vibration, addresses, quality) is
// printed, one line each.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>Holds a rotation as its Euler angles, which is all Transform.Rotate needs here.</summary>
    public struct Quaternion
    {
        public float x, y, z;
        public Quaternion(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color black => new Color { a = 1 };
    }

    public enum KeyCode { Escape = 27 }
    public enum FullScreenMovieControlMode { CancelOnInput = 1 }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Fixed at 0.02 s and not scaled by timeScale; Engine.Frame applies the scale itself. In
        /// Unity, deltaTime is the measured, scaled time of the last frame.
        /// </summary>
        public static float deltaTime = 0.02f;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string loadedLevelName => SceneManager.GetActiveScene().name;
        public static void OpenURL(string url) => Debug.Log("Open URL " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Vibrate");
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => Debug.Log("Play movie " + path);
    }

    public static class QualitySettings
    {
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => Debug.Log("Quality level " + index);
        public static int vSyncCount { set => Debug.Log("vSyncCount " + value); }
        public static int antiAliasing { set => Debug.Log("Anti-aliasing " + value); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
    }

    /// <summary>A named clip with no sound.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even when no clip would still be sounding. In Unity it
        /// turns false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public override string ToString() => $"AudioSource {clip?.name ?? "no clip"} volume {volume:0.##} {(isPlaying ? "playing" : "stopped")}";
    }

    /// <summary>Records the clip that plays.</summary>
    public class Animation : Component
    {
        public string playing;
        public void Play(string animation) => playing = animation;
        /// <summary>
        /// Switches at once with no blend, unlike Unity's CrossFade, which fades between the clips
        /// over 0.3 s by default.
        /// </summary>
        public void CrossFade(string animation) => playing = animation;
        public override string ToString() => "Animation " + (playing ?? "idle");
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public override string ToString() => $"Text \"{text}\"";
    }

    public class Image : Component
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
        public override string ToString() => $"Image fillAmount {fill:0.##}";
    }

    public class Button : Component
    {
        public bool interactable = true;
        public override string ToString() => "Button" + (interactable ? "" : " (not interactable)");
    }

    /// <summary>Setting value calls the listener the scene gave it, as On Value Changed does.</summary>
    public class Slider : Component
    {
        float current;
        public Action<float> onValueChanged;
        public float value
        {
            get => current;
            set
            {
                if (current == value) return;
                // No clamping: any number is stored and passed on. Unity's Slider clamps value to
                // its minValue to maxValue range, which is 0 to 1 by default.
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
        public override string ToString() => $"Slider value {current:0.##}";
    }
}
