using System.IO;
using UnityEngine;

/// <summary>The host run inside the test, for what only a test may set: stars taken in play, a store
/// purchase, the network state, the sound setting.</summary>
public static class InProcess
{
    static InProcess()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("inprocess").FullName;
        Run(() => Host.Start());
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public static string Run(string commands)
    {
        return Run(() => { foreach (string command in commands.Split(';')) Host.Run(command); });
    }

    static string Run(System.Action action)
    {
        StringWriter writer = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(writer);
        try { action(); }
        finally { System.Console.SetOut(console); }
        return writer.ToString();
    }
}
