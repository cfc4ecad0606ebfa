using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the scene named on the command line, starts it, then reads
/// commands, one a line, until quit or the end of input.
/// </summary>
public static class Program
{
    const string Commands = "wait SECONDS | press | release | click PATH | key escape | type PATH TEXT | show | inspect PATH | quit";

    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "";
        if (!Scenes.Names.Contains(scene))
        {
            Console.WriteLine("usage: dotnet run --project example -- SCENE   (SCENE: " + string.Join(", ", Scenes.Names) + ")");
            return 2;
        }
        Host.PrefsFile = "prefs.txt";
        Scenes.Load(scene);
        Console.WriteLine("Scene " + scene + " started. Commands: " + Commands);
        string line;
        while (!Host.HasQuit && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line);
            try
            {
                Run(line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                Console.WriteLine(e.Message);
            }
        }
        if (!Host.HasQuit) Application.Quit();
        return 0;
    }

    static void Run(string line)
    {
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string argument = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
        switch (words[0])
        {
            case "wait": Host.Wait(float.Parse(argument, CultureInfo.InvariantCulture)); break;
            case "press": Host.Press(); break;
            case "release": Host.Release(); break;
            case "key" when argument == "escape": Host.Escape(); break;
            case "click":
                if (!Host.Click(Find(argument))) Console.WriteLine(argument + " can't be clicked: it is not interactable");
                break;
            case "type":
                if (words.Length < 2) throw new ArgumentException("type PATH TEXT");
                Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                break;
            case "show": Show(); break;
            case "inspect": Inspect(Find(argument)); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("Commands: " + Commands); break;
        }
    }

    static GameObject Find(string path) =>
        GameObject.Find(path) ?? throw new ArgumentException("No active object " + path);

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>Each active Text with its path, then each 2D collider's object with its tag and position.</summary>
    static void Show()
    {
        foreach (GameObject go in Host.SceneObjects.Where(o => o.activeInHierarchy))
        {
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) Console.WriteLine(PathOf(go.transform) + ": \"" + text.text + "\"");
        }
        foreach (GameObject go in Host.SceneObjects.Where(o => o.activeInHierarchy))
        {
            Collider2D collider = go.GetComponent<Collider2D>();
            if (collider == null) continue;
            Console.WriteLine(PathOf(go.transform) + " [" + go.tag + "] at " + go.transform.position
                + (collider.enabled ? "" : " (collider off)"));
        }
    }

    /// <summary>The public fields and properties of each component on the object.</summary>
    static void Inspect(GameObject go)
    {
        Console.WriteLine(PathOf(go.transform) + (go.activeInHierarchy ? "" : " (inactive)") + ", tag " + go.tag);
        foreach (Component c in go.GetComponents<Component>())
        {
            Console.WriteLine("  " + c.GetType().Name);
            var shown = new System.Collections.Generic.HashSet<string>();
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (MemberInfo m in t.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object value;
                    try
                    {
                        if (m is FieldInfo f) value = f.GetValue(c);
                        else if (m is PropertyInfo p && p.GetIndexParameters().Length == 0) value = p.GetValue(c);
                        else continue;
                        if (!shown.Add(m.Name)) continue;
                    }
                    catch (TargetInvocationException)
                    {
                        value = "?";
                    }
                    Console.WriteLine("    " + m.Name + " = " + Describe(value));
                }
            }
        }
    }

    static string Describe(object value) => value switch
    {
        null => "null",
        UnityEngine.Object o => o.name,
        string s => "\"" + s + "\"",
        IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Describe)) + "]",
        _ => value.ToString()
    };
}
