// The host: does the Unity player's part. It registers the scenes, loads the one named on the
// command line (Intro by default), then takes typed commands, one a line, on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        // The invariant culture covers text built by plain concatenation in Look, such as the time
        // scale, so decimals print with a dot whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // The player starts Unity Ads at launch when the project's Ads service is on.
        UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);
        Engine.LoadScene(args.Length > 0 ? args[0] : "Intro");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A failing command, including one that is missing a word, prints "? " and its
            // message, and the loop goes on; for calls made through reflection, the inner
            // exception carries the method's own message.
            try { Command(line.Trim()); }
            catch (Exception e) { Console.WriteLine("? " + (e.InnerException ?? e).Message); }
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static GameObject Named(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);
    }

    static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without an echo.
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        Console.WriteLine("> " + line);
        switch (w[0])
        {
            case "wait": Engine.Run(F(w[1])); break;
            // The key name is parsed ignoring case, so escape gives KeyCode.Escape; two frames
            // then run after the press.
            case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Engine.Frame(); Engine.Frame(); break;
            case "axis": Engine.SetAxis(w[1], F(w[2])); break;
            case "click": Engine.Click(F(w[1]), F(w[2])); Engine.Frame(); break;
            case "enter": Engine.BeginContact(Named(w[1]), Named(w[2]), true); break;
            case "hit": Engine.BeginContact(Named(w[1]), Named(w[2]), false); break;
            case "exit": Engine.EndContact(Named(w[1]), Named(w[2])); break;
            case "move":
                Transform t = Named(w[1]).transform;
                t.position = new Vector3(F(w[2]), F(w[3]), F(w[4]));
                // The rotation needs all three angles, eight words in all, as in move Car 0 1 2 0
                // 90 0; a sixth or seventh word alone is ignored.
                if (w.Length > 7) t.eulerAngles = new Vector3(F(w[5]), F(w[6]), F(w[7]));
                break;
            case "look": Look(); break;
            case "gizmos": Engine.DrawGizmos(); break;
            // Any other first word is read as Type.Method, and the rest of the line is rejoined as
            // one argument: GameResult.DisplayScore 42 calls DisplayScore(42).
            default: Call(w[0], w.Length > 1 ? string.Join(" ", w.Skip(1)) : null); break;
        }
    }

    /// <summary>Calls a public method of the first active component of a type, as a UI button or a
    /// scene event does.</summary>
    static void Call(string typeAndMethod, string arg)
    {
        string[] parts = typeAndMethod.Split('.');
        if (parts.Length != 2) throw new ArgumentException("unknown command " + typeAndMethod);
        // Looks the type up by its simple name across all loaded assemblies; when two Component
        // types share a name, the first in assembly order is used.
        Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .FirstOrDefault(x => x.Name == parts[0] && typeof(Component).IsAssignableFrom(x)) ?? throw new ArgumentException("no component type " + parts[0]);
        Object target = Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + parts[0]);
        // Keeps the methods of that name that need at most one argument when one is given, and
        // none otherwise, then takes the one with the most parameters; a parameterless match that
        // is given an argument drops it.
        MethodInfo m = type.GetMethods().Where(x => x.Name == parts[1] && x.GetParameters().Count(p => !p.IsOptional) <= (arg == null ? 0 : 1))
            .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault() ?? throw new ArgumentException("no method " + typeAndMethod);
        // The argument goes to the first parameter, converted with the invariant culture; the
        // other parameters take their declared defaults.
        object[] values = m.GetParameters().Select((p, i) => i == 0 && arg != null
            ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
        m.Invoke(target, values);
    }

    /// <summary>Hidden under a panel faded out to 0.</summary>
    static bool Shown(Component c)
    {
        // Climbs from the component up to the root; objects with no CanvasGroup above them count
        // as shown.
        for (Transform t = c.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup cg && cg.alpha <= 0) return false;
        return true;
    }

    /// <summary>The screen: shown panels, active buttons and texts.</summary>
    static void Look()
    {
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + (Time.timeScale != 1 ? ", time scale " + Time.timeScale : ""));
        foreach (CanvasGroup cg in Object.FindObjectsOfType<CanvasGroup>().Where(Shown))
            Console.WriteLine("  panel " + cg.name + (cg.alpha < 1 ? " (alpha " + cg.alpha.ToString("0.00") + ")" : ""));
        foreach (Button b in Object.FindObjectsOfType<Button>().Where(Shown))
            Console.WriteLine("  button " + b.name);
        foreach (Image i in Object.FindObjectsOfType<Image>().Where(Shown))
            Console.WriteLine("  image " + i.name + " " + i.color + (i.fillAmount < 1 ? " fill " + i.fillAmount.ToString("0.00") : ""));
        // Line breaks print as " | " so each text stays on one output line.
        foreach (Text t in Object.FindObjectsOfType<Text>().Where(x => x.text != "" && Shown(x)))
            Console.WriteLine("  text " + t.name + ": " + t.text.Replace("\n", " | "));
    }
}
