/*
 * Reads its settings from environment variables with fallbacks, starts the local server and builds
 * and loads the scene. A background thread queues the standard-input lines. The main loop runs
 * each queued line through Command, advances one frame by the real time since the previous one,
 * sleeps 20 ms and repeats until input ends, then quits the host and stops the server. Command
 * finds its first word in GameScene.Objects and calls the named method by reflection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Unity's part: it starts the game-server stand-in, loads the scene, runs the frames in real time
// and passes the typed lines on as clicks.
public static class Program
{
    static string Setting(string name, string fallback)
    {
        return Environment.GetEnvironmentVariable(name) ?? fallback;
    }

    public static void Main()
    {
        PlayerPrefs.path = Setting("PREFS_FILE", "prefs.json");
        Application.version = Setting("APP_VERSION", "1.0.0");
        if (Setting("NO_NETWORK", "0") == "1") Application.internetReachability = NetworkReachability.NotReachable;
        GameServer server = new GameServer(int.Parse(Setting("SERVER_PORT", "0")))
        {
            AppVersion = Setting("SERVER_APP_VERSION", "1.0.0"),
            TokenSeconds = double.Parse(Setting("TOKEN_SECONDS", "3600"), CultureInfo.InvariantCulture),
            DataFile = Setting("SERVER_FILE", "server.json"),
        };
        server.Start();
        FB.User = new Dictionary<string, object>
        {
            ["id"] = "1001", ["first_name"] = "Sam", ["last_name"] = "Sample", ["email"] = "sam@example.com", ["token_for_business"] = "tfb-1001",
        };

        GameScene.Build(server.Uri, "1234567");
        Host.Load();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // The reader is a background thread, so it cannot hold the process open; CompleteAdding at
        // end of input lets the loop below finish.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        // IsCompleted turns true only once adding is complete and the queue is empty, so lines
        // typed just before input ends still run.
        while (!lines.IsCompleted)
        {
            string line;
            while (lines.TryTake(out line)) Command(line, Console.Out);
            // The first frame's delta includes the time since the stopwatch started; Restart makes
            // each later delta cover one pass.
            GameScene.Frame((float)clock.Elapsed.TotalSeconds);
            clock.Restart();
            Thread.Sleep(20);
        }
        Host.Quit();
        server.Stop();
    }

    // <object> <method> [<arg>], pause, resume, look; "<input field> text <value>" types into a field.
    public static void Command(string line, TextWriter output)
    {
        // Splits into at most three parts, so the argument keeps its spaces: "NameInput text New
        // Name" gives the arg "New Name".
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "look")
        {
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.gameObject.activeSelf)) output.WriteLine(text.name + ": " + text.text);
            foreach (Panel panel in UnityEngine.Object.FindObjectsOfType<Panel>().Where(p => p.IsOpen())) output.WriteLine("open: " + panel.name);
            return;
        }
        if (words[0] == "pause" || words[0] == "resume")
        {
            // Sends OnApplicationPause with true or false to everything; SaveManager saves on
            // true.
            Host.SendAll("OnApplicationPause", words[0] == "pause");
            return;
        }
        GameObject target;
        string arg = words.Length > 2 ? words[2] : null;
        if (words.Length < 2 || !GameScene.Objects.TryGetValue(words[0], out target))
        {
            output.WriteLine("no object " + words[0]);
            return;
        }
        // Only an object with an InputField takes "text" this way; on any other object "text" is
        // looked up as a method.
        if (words[1] == "text" && target.GetComponent<InputField>() != null)
        {
            target.GetComponent<InputField>().text = arg ?? "";
            return;
        }
        foreach (Component component in target.GetComponents<Component>())
        {
            // The first component with a public method of that name is used, taking the first such
            // method whose count of non-PointerEventData parameters is 1 with an argument or 0
            // without.
            MethodInfo method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1]
                && m.GetParameters().Count(p => p.ParameterType != typeof(PointerEventData)) == (arg == null ? 0 : 1));
            if (method == null) continue;
            object[] args = method.GetParameters().Select(p => Argument(p.ParameterType, arg)).ToArray();
            try { method.Invoke(component, args); }
            catch (TargetInvocationException e) { UnityEngine.Debug.LogError(e.InnerException); }
            return;
        }
        output.WriteLine("no method " + words[1] + " on " + words[0]);
    }

    static object Argument(Type type, string arg)
    {
        if (type == typeof(PointerEventData)) return new PointerEventData();
        // A component parameter takes the object named by the argument, or null if no object has
        // that name; other types are converted with the invariant culture, so "2.5" becomes 2.5f.
        if (typeof(Component).IsAssignableFrom(type)) return GameScene.Objects.TryGetValue(arg, out GameObject g) ? g.GetComponent(type) : null;
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }
}
