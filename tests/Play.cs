using System.IO;
using System.Linq;
using Host;
using UnityEngine;

namespace Game.Tests
{
    // Starts the game through the host in a fresh data folder and plays the player's commands.
    static class Play
    {
        public static string NewDataDir()
        {
            return Directory.CreateTempSubdirectory("escape-test").FullName;
        }

        public static string Boot(SystemLanguage language = SystemLanguage.English)
        {
            string dir = NewDataDir();
            GameHost.Boot(dir, language);
            return dir;
        }

        public static string Do(params string[] commands)
        {
            return string.Concat(commands.Select(GameHost.Do));
        }
    }
}
