using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Game.Tests
{
    // Starts the program as README does (the host, its scene table and boot scene), in a process of
    // its own since the game keeps static singletons, feeds it typed commands and returns what it
    // printed.
    public sealed class HostSession : IDisposable
    {
        public string Persistent { get; }

        public HostSession()
        {
            Persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Persistent);
        }

        public string Run(string commands, params string[] options) { return Run(commands, null, options); }

        // As Run; each line the program prints is also handed to onLine as soon as it is printed,
        // while the program goes on (to act from outside when a marker line appears).
        public string Run(string commands, Action<string> onLine, params string[] options)
        {
            using (Process p = Start(options))
            {
                var stderr = p.StandardError.ReadToEndAsync();
                p.StandardInput.Write(commands.Replace("\r", ""));
                p.StandardInput.Close();
                string output = onLine == null ? p.StandardOutput.ReadToEnd() : ReadLines(p.StandardOutput, onLine);
                if (!p.WaitForExit(600000)) { p.Kill(); throw new TimeoutException(output); }
                return output + stderr.Result;
            }
        }

        // As Run, played in turns: play types commands through the function it is given, which
        // returns what the program printed for them, so the next commands can follow what is shown.
        public string Play(Action<Func<string, string>> play, params string[] options)
        {
            using (Process p = Start(options))
            {
                var stderr = p.StandardError.ReadToEndAsync();
                var all = new System.Text.StringBuilder();
                play(commands =>
                {
                    p.StandardInput.Write(commands.Replace("\r", "").TrimEnd('\n') + "\ntime\n");
                    p.StandardInput.Flush();
                    var turn = new System.Text.StringBuilder();
                    string line, last = "";
                    while ((line = p.StandardOutput.ReadLine()) != null && !(last == "> time" && line.StartsWith("time ")))
                    {
                        turn.Append(line).Append('\n');
                        last = line;
                    }
                    turn.Length -= last == "> time" ? "> time\n".Length : 0;
                    all.Append(turn);
                    return turn.ToString();
                });
                p.StandardInput.Close();
                all.Append(p.StandardOutput.ReadToEnd());
                if (!p.WaitForExit(600000)) { p.Kill(); throw new TimeoutException(all.ToString()); }
                return all + stderr.Result;
            }
        }

        Process Start(string[] options)
        {
            var psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
            foreach (string a in new[] { "--persistent", Persistent, "--data", DataFolder(), "--echo", "--seed", "1" }.Concat(options)) psi.ArgumentList.Add(a);
            return Process.Start(psi);
        }

        static string ReadLines(StreamReader reader, Action<string> onLine)
        {
            var all = new System.Text.StringBuilder();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                onLine(line);
                all.Append(line).Append('\n');
            }
            return all.ToString();
        }

        static string DataFolder()
        {
            for (string d = AppContext.BaseDirectory; d != null; d = Path.GetDirectoryName(d))
            {
                string candidate = Path.Combine(d, "src", "Resources");
                if (Directory.Exists(Path.Combine(candidate, "Configuration"))) return candidate;
            }
            throw new DirectoryNotFoundException("src/Resources");
        }

        public string PlayerPref(string key)
        {
            string file = Path.Combine(Persistent, "PlayerPrefs.txt");
            if (!File.Exists(file)) return null;
            foreach (string line in File.ReadAllLines(file))
                if (line.StartsWith(key + "\t")) return line.Substring(key.Length + 1);
            return null;
        }

        public void Dispose()
        {
            try { Directory.Delete(Persistent, true); } catch (IOException) { }
        }
    }
}
