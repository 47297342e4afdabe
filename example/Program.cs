// The start: does the engine's part (loads the startup view, adds ProjectManager, runs frames) and reads
// "tap <path>", "key <KeyCode>", "pause", "resume", "wait <seconds>", "quit" from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Flags are read in pairs of name and value, so a lone last argument without a value is
    /// skipped; any other unrecognized name prints the usage line and exits with code 2 before the
    /// engine is touched.
    /// </summary>
    public static int Main(string[] args)
    {
        string sdk = null, activityAnswer = null, startup = "Startup";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": EngineHost.PersistentDataPath = System.IO.Path.GetFullPath(args[i + 1]); break;
                case "--assets": EngineHost.AssetsPath = System.IO.Path.GetFullPath(args[i + 1]); break;
                case "--sdk": sdk = args[i + 1]; break;
                case "--activity-answer": activityAnswer = args[i + 1]; break;
                case "--startup": startup = args[i + 1]; break;
                default:
                    Console.Error.WriteLine("usage: Example [--data <dir>] [--assets <dir>] [--sdk <EnSDKType>] [--activity-answer <json>] [--startup <view>]");
                    return 2;
            }
        }
        EngineHost.Reset();
        Console.WriteLine("# assets: " + EngineHost.AssetsPath + "  data: " + EngineHost.PersistentDataPath);
        // Only set when the flag is given; the value is stored under the GetUrlParam key exactly
        // as given.
        if (activityAnswer != null) AndroidActivityStandIn.Answers["GetUrlParam"] = activityAnswer;

        // As the saved scene would: the startup object with ProjectManager on it, its scene values set before Awake.
        GameObject root = EngineHost.Instantiate(startup);
        root.SetActive(false);
        ProjectManager pm = root.AddComponent<ProjectManager>();
        // Enum.Parse throws on a name that isn't an EnSDKType member, which ends the run before
        // the object is activated.
        if (sdk != null) pm.SDKType = Enum.Parse<EnSDKType>(sdk);
        // Activating now is what triggers ProjectManager's Awake, since a component added to an
        // inactive object waits for activation before Awake runs.
        root.SetActive(true);

        Settle();
        PrintScreen("start");
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank and # lines are skipped before the echo, so they neither print nor settle the
            // screen.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Splitting at most once keeps everything after the first space as the argument: "tap
            // Canvas/Btn" gives "tap" and " Canvas/Btn", which the trim turns into "Canvas/Btn".
            string[] parts = line.Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            switch (parts[0])
            {
                case "tap":
                    if (!EngineHost.Tap(arg)) Console.WriteLine("! nothing to tap at " + arg);
                    break;
                case "key":
                    if (Enum.TryParse(arg, out KeyCode key)) EngineHost.PressKey(key);
                    else Console.WriteLine("! unknown key " + arg);
                    break;
                case "pause":
                    EngineHost.SetPause(true);
                    break;
                case "resume":
                    EngineHost.SetPause(false);
                    break;
                case "wait":
                    // Invariant culture makes "0.5" mean half a second on every locale; a
                    // malformed number throws and ends the run.
                    EngineHost.RunFor(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("! unknown command (tap <path> | key <KeyCode> | pause | resume | wait <seconds> | quit)");
                    // continue skips the Settle and PrintScreen below, so a mistyped command
                    // leaves the game untouched and prints no screen.
                    continue;
            }
            Settle();
            PrintScreen(line);
        }
        Console.WriteLine(EngineHost.QuitRequested ? "# Application.Quit() was called: stopped." : "# end of input: stopped.");
        return 0;
    }

    /// <summary>Runs frames until no download or scene load is running and the screen has not changed for 3 s of game time.</summary>
    private static void Settle()
    {
        float start = Time.time, stableSince = Time.time;
        List<string> last = null;
        EngineHost.RunUntil(() =>
        {
            if (EngineHost.QuitRequested) return true;
            List<string> now = EngineHost.VisibleTexts();
            // The first call always records a snapshot, so the 3 s of stability is counted from
            // the first frame the check runs, and restarts whenever the text list differs.
            if (last == null || !now.SequenceEqual(last))
            {
                last = now;
                stableSince = Time.time;
            }
            // Finishing needs all three at once: nothing busy, at least 1 s since Settle began,
            // and 3 s since the texts last changed; if they change 0.5 s in, stableSince moves to
            // that time and Settle cannot finish before 3.5 s.
            return !EngineHost.Busy && Time.time - start >= 1f && Time.time - stableSince >= 3f;
        }, 300f);
        if (EngineHost.QuitRequested) EngineHost.RunFrame();
    }

    private static void PrintScreen(string after)
    {
        Console.WriteLine("=== screen after: " + after + " ===");
        foreach (string t in EngineHost.VisibleTexts()) Console.WriteLine("  " + t);
        Console.WriteLine("=== end of screen ===");
    }
}
