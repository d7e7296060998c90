// The start: the short program that does the engine's part of hosting the game's scripts. It sets
// the data and persistent folders and the system language, registers the scenes, loads the boot
// scene and runs the frame loop, driven by typed commands on standard input (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Returns 2 when the arguments don't parse; otherwise starts the host, passes each input line
    /// to Commands until input ends, a command returns false or a quit is requested, then stops the
    /// host and returns 0. An ArgumentException for a missing option value or a FormatException
    /// from --seed is not caught here.
    /// </summary>
    public static int Main(string[] args)
    {
        var options = HostOptions.Parse(args);
        if (options == null) return 2;
        Host.Start(options);
        var commands = new Commands(Console.Out);
        string line;
        // QuitRequested is checked before each read, so a quit set by the previous command ends
        // the loop without waiting for another line.
        while (!EngineRuntime.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!commands.Run(line)) break;
        }
        if (EngineRuntime.QuitRequested) Console.WriteLine("application quit");
        Host.Stop();
        Console.Out.Flush();
        return 0;
    }
}

public class HostOptions
{
    public string DataFolder;
    public string PersistentFolder = "persistent";
    public SystemLanguage Language = SystemLanguage.Chinese;
    public bool Gyroscope = true;
    public bool ControllerOn = true;
    public string Notice;
    public bool Echo;
    public int? Seed;

    public static HostOptions Parse(string[] args)
    {
        var o = new HostOptions();
        for (int i = 0; i < args.Length; i++)
        {
            string a = args[i];
            // Next consumes the following argument by advancing i: for --data x at index 0 it
            // returns args[1] and leaves i at 1, so the loop resumes at index 2.
            string Next() { return i + 1 < args.Length ? args[++i] : throw new ArgumentException(a + " needs a value"); }
            switch (a)
            {
                case "--data": o.DataFolder = Next(); break;
                case "--persistent": o.PersistentFolder = Next(); break;
                case "--lang":
                    string l = Next().ToLowerInvariant();
                    // Any value starting with en, such as en or en-US, picks English; every other
                    // value, unknown ones included, falls back to Chinese.
                    o.Language = l.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Chinese;
                    break;
                case "--no-gyroscope": o.Gyroscope = false; break;
                case "--controller-off": o.ControllerOn = false; break;
                case "--notice": o.Notice = Next(); break;
                case "--echo": o.Echo = true; break;
                case "--seed": o.Seed = int.Parse(Next(), CultureInfo.InvariantCulture); break;
                // Any unrecognised argument prints the usage and makes Parse return null.
                default:
                    Console.Error.WriteLine("usage: Host [--data DIR] [--persistent DIR] [--lang zh|en] [--no-gyroscope] [--controller-off] [--notice JSON] [--echo] [--seed N]");
                    return null;
            }
        }
        if (o.DataFolder == null) o.DataFolder = FindDataFolder();
        return o;
    }

    // src/Resources beside the build output or in the source tree.
    static string FindDataFolder()
    {
        // Climbs from the build output directory, then from the working directory; in each
        // directory it tries src/Resources before Resources and accepts one only if it holds a
        // Configuration folder. GetDirectoryName returns null above the root, which ends each
        // climb.
        foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
        {
            for (string d = start; d != null; d = Path.GetDirectoryName(d))
            {
                string candidate = Path.Combine(d, "src", "Resources");
                if (Directory.Exists(Path.Combine(candidate, "Configuration"))) return candidate;
                candidate = Path.Combine(d, "Resources");
                if (Directory.Exists(Path.Combine(candidate, "Configuration"))) return candidate;
            }
        }
        // With no match the relative path src/Resources is returned without a check.
        return Path.Combine("src", "Resources");
    }
}
