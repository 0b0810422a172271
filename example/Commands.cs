using System;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The engine's part around the scripts: starts the game, runs frames and passes the
/// player's touches and the physics contacts in as typed commands.</summary>
public static class Commands
{
    /// <summary>Starts the game over the save folder dataPath, as the player does: the menu scene first.</summary>
    public static void Start(string dataPath)
    {
        Engine.RegisterScene("menu", MenuScene.Build);
        Engine.RegisterScene("game", GameScene.Build);
        Engine.Reset(dataPath);
        Application.bundleIdentifier = "com.zalteza.game";
        Engine.Load("menu");
        Engine.Frame();
    }

    public static void Quit() => Engine.Quit();

    /// <summary>Runs one command line and returns what it prints.</summary>
    public static string Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        try
        {
            var output = Execute(words);
            if (words[0] != "wait" && words[0] != "show") Engine.Frame();
            return output;
        }
        catch (ArgumentException e)
        {
            return e.Message;
        }
        catch (Exception e)
        {
            // The engine logs what a script throws and goes on, as Unity's event system does.
            return "Exception: " + e.GetType().Name + ": " + e.Message + e.StackTrace?.Split('\n')[0];
        }
    }

    static string Execute(string[] w)
    {
        switch (w[0])
        {
            case "press":
                var button = Find(w, 1).GetComponent<Button>();
                if (button == null || !button.enabled || !button.interactable) return "refused: " + w[1] + " is not an active button";
                button.onClick.Invoke();
                return "";
            case "down":
            case "up":
                var target = Find(w, 1);
                foreach (var c in target.GetComponents<IPointerDownHandler>().Where(_ => w[0] == "down")) c.OnPointerDown(new PointerEventData());
                foreach (var c in target.GetComponents<IPointerUpHandler>().Where(_ => w[0] == "up")) c.OnPointerUp(new PointerEventData());
                return "";
            case "wait":
                Engine.Run(float.Parse(Arg(w, 1), System.Globalization.CultureInfo.InvariantCulture));
                return "";
            case "enter":
            case "exit":
                Engine.SendMessage(Find(w, 1), w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Find(w, 2).GetComponent<Collider>());
                return "";
            case "hit":
                Engine.SendMessage(Find(w, 1), "OnCollisionEnter", new Collision(Find(w, 2).GetComponent<Collider>()));
                return "";
            case "context":
                return RunMenuItem(Find(w, 1), string.Join(" ", w.Skip(2))) ? "" : "refused: no menu item " + string.Join(" ", w.Skip(2));
            case "show":
                return Show();
            default:
                return "unknown command: " + w[0];
        }
    }

    static string Arg(string[] w, int i) => i < w.Length ? w[i] : throw new ArgumentException("refused: " + w[0] + " needs more words");

    /// <summary>NAME or NAME#k: the k-th active object of that name.</summary>
    static GameObject Find(string[] w, int i)
    {
        var parts = Arg(w, i).Split('#');
        var found = Engine.Find(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 1);
        return found ?? throw new ArgumentException("refused: no active object " + w[i]);
    }

    /// <summary>Runs the [ContextMenu(label)] item of a component on g, as the editor does.</summary>
    public static bool RunMenuItem(GameObject g, string label)
    {
        foreach (var c in g.GetComponents<MonoBehaviour>())
        foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            if (m.GetCustomAttribute<ContextMenu>()?.menuItem == label)
            {
                m.Invoke(c, null);
                return true;
            }
        return false;
    }

    /// <summary>The screen: each active Text, Slider and Button with its object's name.</summary>
    public static string Show()
    {
        var screen = new StringWriter();
        foreach (var g in Engine.All().Where(g => g.activeInHierarchy))
        {
            var text = g.GetComponent<Text>();
            if (text != null && text.enabled) screen.WriteLine($"{g.name}: {text.text}");
            var slider = g.GetComponent<Slider>();
            if (slider != null) screen.WriteLine($"{g.name}: [{slider.value:0.#}/{slider.maxValue:0.#}]");
            var button = g.GetComponent<Button>();
            if (button != null) screen.WriteLine($"{g.name}: <button{(button.interactable ? "" : ", off")}>");
        }
        return screen.ToString();
    }
}
