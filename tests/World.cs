/*
 * Gives each test class a fresh, isolated world: the constructor resets the engine, fixes culture
 * and platform, points saves at a new temporary folder and captures console output, and Dispose
 * undoes these steps. Because this state is static, test parallelization is switched off
 * assembly-wide.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset world, the host's scenes and an empty save folder; the
/// log is captured.</summary>
public abstract class World : IDisposable
{
    /// <summary>
    /// Kept so Dispose can put the real console back after capture.
    /// </summary>
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected World()
    {
        // Number formatting in logs and saves stays the same on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Reset();
        // A fresh Guid gives every test its own save folder, so no save leaks between tests.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "stunt-tests-" + Guid.NewGuid());
        Application.platform = RuntimePlatform.LinuxPlayer;
        Advertisement.nextResult = ShowResult.Finished;
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        // Recursive delete; the check covers tests that never wrote a save.
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
    }

    protected static string SaveFile { get { return File.ReadAllText(Path.Combine(Application.persistentDataPath, MyGlobals.SaveSlot)); } }
    protected static GlobalsSingleton Globals { get { return GlobalsSingleton.Instance; } }
    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    protected static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    protected static CanvasGroup Panel(string name) { return GameObject.Find(name).GetComponent<CanvasGroup>(); }

    /// <summary>Loads a scene and runs its first frame.</summary>
    protected static void Open(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Frame();
    }
}
