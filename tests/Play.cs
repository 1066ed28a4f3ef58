using System.Linq;
using UnityEngine;

/// <summary>Drives the host as a player would: a fresh start, then commands.</summary>
static class Play
{
    public static void Fresh()
    {
        PlayerPrefs.DeleteAll();
        Program.Start();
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

    public static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }
}
