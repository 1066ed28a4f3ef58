using System.Linq;
using UnityEngine;

/// <summary>Drives the host as a player would: a fresh start, then commands.</summary>
static class Play
{
    /// <summary>
    /// Starts the game; its ad feed request goes to the given proxy, by default a closed port on
    /// this machine, so that it fails at once whatever the machine's own setting.
    /// </summary>
    public static void Start(string proxy = "http://127.0.0.1:9")
    {
        System.Environment.SetEnvironmentVariable("http_proxy", proxy);
        Program.Start();
    }

    public static void Fresh(string proxy = "http://127.0.0.1:9")
    {
        PlayerPrefs.DeleteAll();
        Start(proxy);
    }

    /// <summary>Runs the commands and returns what `look` shows then.</summary>
    public static string Do(params string[] commands)
    {
        foreach (string command in commands) Program.Execute(command);
        return Program.Look();
    }

    public static string Text(string objectName)
    {
        foreach (UnityEngine.UI.Text text in Object.FindObjectsOfType<UnityEngine.UI.Text>())
        {
            if (text.name == objectName) return text.text;
        }
        return null;
    }

    /// <summary>What the game prints while the action runs.</summary>
    public static string Output(System.Action action)
    {
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter output = new System.IO.StringWriter();
        System.Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return output.ToString();
    }

    public static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }
}
