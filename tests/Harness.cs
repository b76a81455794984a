/*
 * Gives every test a fresh data folder, a private copy of the stubs/server folder and short calls
 * that drive the example's Player with text commands. The static constructor points
 * PERSISTENT_DATA_PATH at the temp data folder before any test runs. Each instance constructor
 * then wipes that folder and turns the web camera back on, so no test sees another's cache. Start,
 * Menu and Launch build on one another, Launch on Menu and Menu on Start, and Do steps the app
 * afterwards. Tests run one at a time because they share the data folder and the static engine
 * state.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with an empty data folder and plays the app through the example's Player, on a
/// copy of stubs/server in a lower-case folder (the app lowercases bundle URLs).
/// </summary>
public abstract class Harness
{
    protected static readonly string Data = Path.Combine(Path.GetTempPath(), "ar-gallery-tests-data");
    /// <summary>
    /// Built once for the whole run; a test that needs an edited server calls CopyServer itself and
    /// gets a separate folder.
    /// </summary>
    protected static readonly string Server = CopyServer(dir => { });
    protected static readonly string Offline = Path.Combine(Server, "unreachable");
    protected Player player;

    static Harness() { Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data); }

    protected Harness()
    {
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
        WebCamTexture.deviceAvailable = true;
    }

    protected static string CopyServer(Action<string> change)
    {
        // Walks up from the test binaries' folder until it reaches the one holding stubs/server,
        // so the tests work from any depth of build output.
        string from = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(from, "stubs", "server"))) from = Path.GetDirectoryName(from);
        from = Path.Combine(from, "stubs", "server");
        string dir = Path.Combine(Path.GetTempPath(), "ar-gallery-server-" + Guid.NewGuid().ToString("N"));
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(dir, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        // Runs only after every file is copied, so the change edits this copy alone and never the
        // folder that other tests use.
        change(dir);
        return dir;
    }

    protected void Start(string server = null)
    {
        player = new Player(server ?? Server);
        player.Start();
    }

    /// <summary>The menu after the intro, with the galleries set up.</summary>
    protected void Menu(string server = null)
    {
        Start(server);
        Do("run 8");
    }

    /// <summary>Opens the first gallery (reef) from a first run, accepting the data warning.</summary>
    protected void Launch()
    {
        Menu();
        Do("tap AppIcon(Clone)", "tap StartButton", "tap AcceptButton", "run 1");
        Assert.Equal("reef", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines) player.Do(line);
    }

    protected static GameObject Find(string name, int n = 1) { return Player.Find(name, n); }

    protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

    protected static object Call(object target, string method, params object[] args)
    {
        // NonPublic lets a test call private methods of app scripts as well as public ones.
        return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " but was " + actual);
    }
}
