// The host program: boots the game and plays commands read from standard input, one a line.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var language = SystemLanguage.English;
            string data = Path.Combine(Path.GetTempPath(), "escape-host");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--lang") language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1], true);
                else if (args[i] == "--data") data = args[i + 1];
                else { Console.Error.WriteLine("usage: Host [--lang English|Japanese] [--data DIR]"); return 2; }
            }
            Directory.CreateDirectory(data);
            Console.WriteLine("boot: language " + language + ", data " + data);
            GameHost.Boot(data, language);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                GameHost.Do(line);
                if (line.Split(' ')[0].ToLowerInvariant() == "quit" || EngineHost.QuitRequested) break;
            }
            return 0;
        }
    }
}
