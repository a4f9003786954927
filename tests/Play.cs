using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, from a clean engine and empty PlayerPrefs, and plays it:
/// frames, keys and trigger contacts on the engine stand-in, handlers called as the buttons do.
/// </summary>
static class Play
{
    internal static StringWriter Output;

    internal static void Boot()
    {
        foreach (var root in Engine.roots) root.Destroy();
        Engine.roots.Clear();
        Engine.behaviours.Clear();
        Engine.routines.Clear();
        Engine.contacts.Clear();
        PlayerPrefs.values.Clear();
        Time.timeScale = 1;
        GSSInAppPurchases.answersPaid = false;
        GSSInAppPurchases.bought.Clear();
        System.Console.SetOut(Output = new StringWriter());
        Program.Start();
    }

    internal static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    internal static void Wait(float seconds) => Program.Wait(seconds);

    internal static void Key(KeyCode key)
    {
        Engine.Press(key);
        Engine.Frame();
    }

    internal static GameObject Find(string name) => Program.Find(name);
    internal static bool Live(string name) => Find(name).activeInHierarchy;
    internal static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
    internal static Collider Collider(string name) => Find(name).GetComponent<Collider>();
    internal static Menus_Script_Handler Menu => Find("MenuHandler").GetComponent<Menus_Script_Handler>();
    internal static Gameplay_Script_Handler Game => Gameplay_Script_Handler._instance;
    internal static int Count(string text) => Output.ToString().Split('\n').Count(line => line.Contains(text));

    /// <summary>From the main menu through level selection into a level, past its loading screen.</summary>
    internal static void Level(int number)
    {
        Menu.playButton();
        Menu.PlayLevel(number);
        Frames(1);
        Wait(2.1f);
    }

    internal static void Enter(string trigger) => Engine.Enter(Collider(trigger), Collider("PlayerCollider"));
    internal static void Exit(string trigger) => Engine.Exit(Collider(trigger), Collider("PlayerCollider"));
}
