/*
 * Serializes one level to a text file. The file opens with one line per level setting, then has
 * one object line per placed object, then one link line per warp link. Array fields are flattened
 * to comma-separated lists. The folder is created if it is missing, and the file is overwritten on
 * every save. The first save of a new map also fixes its name in the shared state, so later saves
 * write to the same file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>Writes a level to Levels/NAME.txt under persistentDataPath as key=value lines; the
    /// name is Global.sCurrentFile, or a new one when that is "None".</summary>
    public static class Level_IO
    {
        public static void SaveLevel(Level_EX level)
        {
            // The timestamp has one-second resolution, so two new maps saved within the same
            // second get the same name and the second overwrites the first.
            if (Global.sCurrentFile == "None")
                Global.sCurrentFile = "Level_" + DateTime.Now.ToString("yyyyMMdd_HHmmss");
            string folder = Path.Combine(Application.persistentDataPath, "Levels");
            // CreateDirectory does nothing if the folder already exists, so calling it on every
            // save is harmless.
            Directory.CreateDirectory(folder);
            // Each object line has the form object=id,x,y,type. Each link line lists the entries
            // of one warp link joined by commas.
            var lines = new[]
            {
                "author=" + Global.sUserID, "width=" + level.width, "terrain=" + level.nTerrain,
                "gravity=" + level.fGravity, "drag=" + level.fDrag, "clones=" + level.nCloneCount,
                "inks=" + string.Join(",", level.nInkAmount), "activeInks=" + string.Join(",", level.bActiveInk),
                "foxDirection=" + level.nFoxDirection
            }
            .Concat(level.objects.Select(o => "object=" + o.id + "," + o.x + "," + o.y + "," + o.type))
            .Concat(level.warpLinks.Select(l => "link=" + string.Join(",", l)));
            string file = Path.Combine(folder, Global.sCurrentFile + ".txt");
            // WriteAllLines replaces any earlier file of the same name instead of appending to it.
            File.WriteAllLines(file, lines);
            Debug.Log("Level saved: " + file);
        }
    }
}
