// The host program: boots the game and plays commands read from standard input, one a line.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Reads flag and value pairs from the arguments, creates the data directory, boots GameHost
    /// once, then passes each non-blank stdin line that does not start with "#" to GameHost.Do. It
    /// stops at end of input, after a "quit" command, or when EngineHost.QuitRequested is set, and
    /// returns 0; an unknown flag prints usage and returns 2.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var language = SystemLanguage.English;
            string data = Path.Combine(Path.GetTempPath(), "escape-host");
            Rect? safeArea = null;
            // Steps two at a time, so a lone trailing argument with no value is ignored.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--lang") language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1], true);
                else if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--safearea")
                {
                    // Expects four comma-separated numbers parsed with the invariant culture, so
                    // "0,0,1080,1920" gives x 0, y 0, width 1080, height 1920.
                    var v = Array.ConvertAll(args[i + 1].Split(','), s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
                    safeArea = new Rect(v[0], v[1], v[2], v[3]);
                }
                else { Console.Error.WriteLine("usage: Host [--lang English|Japanese] [--data DIR] [--safearea X,Y,W,H]"); return 2; }
            }
            Directory.CreateDirectory(data);
            Console.WriteLine("boot: language " + language + ", data " + data + (safeArea == null ? "" : ", safe area " + safeArea.Value));
            GameHost.Boot(data, language, safeArea);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                GameHost.Do(line);
                // The quit line has already gone through GameHost.Do before the loop ends.
                if (line.Split(' ')[0].ToLowerInvariant() == "quit" || EngineHost.QuitRequested) break;
            }
            return 0;
        }
    }
}
