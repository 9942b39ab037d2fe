using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example host from the start, in a folder of its own, with typed commands.</summary>
public class Run
{
    public readonly string Folder = Directory.CreateTempSubdirectory("game").FullName;
    public string Data { get { return Path.Combine(Folder, "PersistentData"); } }

    public string Start(string commands, string lang = "en_US.UTF-8")
    {
        var start = new ProcessStartInfo("dotnet", "\"" + typeof(Host).Assembly.Location + "\"")
        {
            WorkingDirectory = Folder, RedirectStandardInput = true, RedirectStandardOutput = true
        };
        start.Environment["LANG"] = lang;
        using Process p = Process.Start(start);
        p.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    /// <summary>Player data written by the test: today's daily reward is claimed, plus the lines given.</summary>
    public Run WithPlayer(params string[] lines)
    {
        Directory.CreateDirectory(Data);
        File.WriteAllLines(Path.Combine(Data, "player.txt"), new[] { "rewardDay=" + DateTime.Today.ToString("yyyy-MM-dd") }.Concat(lines));
        return this;
    }

    public Run WithPrefs(params string[] lines)
    {
        Directory.CreateDirectory(Data);
        File.WriteAllLines(Path.Combine(Data, "PlayerPrefs.txt"), lines);
        return this;
    }

    public string Player { get { return File.ReadAllText(Path.Combine(Data, "player.txt")); } }

    /// <summary>Stars lines: the first levels of a chapter (0-based) with the stars given.</summary>
    public static string[] Stars(int chapterIndex, int levels, int stars, int type = 0)
    {
        return Enumerable.Range(0, levels).Select(l => "stars." + type + "_" + chapterIndex + "_" + l + "=" + stars).ToArray();
    }

    /// <summary>What the nth run of a command printed (0 the first).</summary>
    public static string After(string output, string command, int nth = 0)
    {
        int i = -1;
        for (int n = 0; n <= nth; n++) i = output.IndexOf("> " + command + "\n", i + 1);
        Assert.True(i >= 0, "no command " + command + " in:\n" + output);
        string rest = "\n" + output.Substring(i + command.Length + 3);
        int next = rest.IndexOf("\n> ");
        return next < 0 ? rest : rest.Substring(0, next);
    }
}
