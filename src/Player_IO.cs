/*
 * Saves the player record Data.pData as key=value text lines and reads such lines back into a new
 * Data. A dotted key prefix (rewardCount., reward., stars.) names the dictionary, and the text
 * after the first dot becomes that dictionary's key. Load builds and returns its own object and
 * never assigns Data.pData.
 */
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>Writes Data.pData to player.txt under persistentDataPath as key=value lines
    /// (cash, items, rewardDay, rewardCount.N, reward.KEY, stars.KEY) and reads it back.</summary>
    public static class Player_IO
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "player.txt"); } }

        public static void Save()
        {
            Data d = Data.pData;
            var lines = new[] { "cash=" + d.cash, "items=" + string.Join(",", d.items), "rewardDay=" + d.lastRewardDay }
                .Concat(d.rewardCounts.Select(p => "rewardCount." + p.Key + "=" + p.Value))
                .Concat(d.playData.Select(p => "reward." + p.Key + "=" + p.Value))
                .Concat(d.levelStars.Select(p => "stars." + p.Key + "=" + p.Value));
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>A new player when there is no save yet.</summary>
        public static Data Load()
        {
            Data d = new Data();
            if (!File.Exists(FilePath))
                return d;
            foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
            {
                // Splits at the first '=', so "reward.lvl1=3" gives key "reward.lvl1" and value
                // "3", and a value may hold further '=' signs.
                string key = line.Substring(0, line.IndexOf('=')), value = line.Substring(line.IndexOf('=') + 1);
                string name = key.Contains('.') ? key.Substring(key.IndexOf('.') + 1) : "";
                // Keys with any other prefix are skipped. A value that is not a number makes
                // int.Parse throw FormatException, which ends the whole load.
                switch (key.Split('.')[0])
                {
                    case "cash": d.cash = int.Parse(value); break;
                    case "items": d.items = value.Split(',').Select(int.Parse).ToArray(); break;
                    case "rewardDay": d.lastRewardDay = value; break;
                    case "rewardCount": d.rewardCounts[int.Parse(name)] = int.Parse(value); break;
                    case "reward": d.playData[name] = int.Parse(value); break;
                    case "stars": d.levelStars[name] = int.Parse(value); break;
                }
            }
            return d;
        }
    }
}
