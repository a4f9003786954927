// The start: plays the engine's part. It registers the scenes, loads the splash, and then reads
// commands from standard input, one a line, passing on clicks, keys, sliders and triggers and
// running a frame after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Unity.IO.Compression;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try
            {
                if (Run(words, line.Trim())) Engine.Frame();
            }
            catch (Exception e)
            {
                Console.WriteLine($"Cannot run '{line.Trim()}': {e.Message}");
            }
        }
    }

    /// <summary>Registers the scenes, loads the splash, runs it, and loads the main menu it opens.</summary>
    internal static void Start()
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        for (int i = 0; i < 3; i++) Engine.Frame();
    }

    /// <summary>Runs frames of 0.02 s for that long.</summary>
    internal static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Engine.Frame();
    }

    /// <summary>Carries out one command; true when a frame should follow it.</summary>
    static bool Run(string[] words, string line)
    {
        switch (words[0])
        {
            case "click": return Click(Find(words[1]), words[2], words.Length > 3 ? words[3] : null);
            case "key":
                if (!Enum.TryParse(words[1], out KeyCode key)) return Say("Unknown key " + words[1]);
                Engine.Press(key);
                return true;
            case "slide": return Use<Slider>(words[1], slider => slider.value = Number(words[2]));
            case "speed": return Use<Rigidbody>(words[1], body => body.velocity = new Vector3(0, 0, Number(words[2])));
            case "enter":
            case "exit":
                var trigger = Part<Collider>(words[1]);
                var other = Part<Collider>(words[2]);
                if (trigger == null || other == null) return false;
                if (words[0] == "enter") Engine.Enter(trigger, other); else Engine.Exit(trigger, other);
                return true;
            case "wait":
                Wait(Number(words[1]));
                return false;
            case "show":
                var go = Find(words[1]);
                if (go == null) return false;
                Console.WriteLine($"{go.name}: {(go.activeInHierarchy ? "live" : "not live")}");
                foreach (var component in go.components) Console.WriteLine("  " + component);
                return false;
            case "deflate":
                var text = Encoding.UTF8.GetBytes(line.Substring(words[0].Length).Trim());
                var block = new byte[text.Length + 16];
                var output = new OutputBuffer(block);
                new CopyEncoder().GetBlock(new DeflateInput { Buffer = text, Count = text.Length }, output, true);
                return Say(Convert.ToHexString(block, 0, output.BytesWritten));
            default: return Say("Unknown command " + words[0]);
        }
    }

    static bool Say(string message)
    {
        Console.WriteLine(message);
        return false;
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>The first loaded object of that name, inactive ones included.</summary>
    internal static GameObject Find(string name)
    {
        GameObject Search(GameObject go) => go.destroyed ? null
            : go.name == name ? go : go.transform.children.Select(child => Search(child.gameObject)).FirstOrDefault(found => found != null);
        var match = Engine.roots.Select(Search).FirstOrDefault(found => found != null);
        if (match == null) Console.WriteLine("No object named " + name);
        return match;
    }

    /// <summary>The T on the named object, or null after one line saying what is missing.</summary>
    static T Part<T>(string name) where T : Component
    {
        var go = Find(name);
        var component = go?.GetComponent<T>();
        if (go != null && component == null) Console.WriteLine($"No {typeof(T).Name} on {name}");
        return component;
    }

    static bool Use<T>(string name, Action<T> action) where T : Component
    {
        var component = Part<T>(name);
        if (component != null) action(component);
        return component != null;
    }

    /// <summary>Calls a script's public method as a button's On Click does, its argument converted.</summary>
    static bool Click(GameObject go, string method, string argument)
    {
        if (go == null) return false;
        foreach (var script in go.components.OfType<MonoBehaviour>())
        {
            var target = script.GetType().GetMethod(method);
            if (target == null) continue;
            script.Send(method, target.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            return true;
        }
        return Say($"No method {method} on {go.name}");
    }
}
