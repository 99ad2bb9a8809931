/*
 * Reads the settings file shipped beside the program (settings.txt): one "name=true|false" a line,
 * '#' starts a comment.
 */
using System;
using System.IO;

public static class Config
{
    public static string SettingsFile = Path.Combine(AppContext.BaseDirectory, "settings.txt");

    public static bool GetModuleActivation(string pName, bool pDefault)
    {
        if (!File.Exists(SettingsFile))
            return pDefault;
        foreach (string line in File.ReadAllLines(SettingsFile))
        {
            string[] parts = line.Split('#')[0].Split('=');
            bool value;
            if (parts.Length == 2 && parts[0].Trim() == pName && bool.TryParse(parts[1].Trim(), out value))
                return value;
        }
        return pDefault;
    }
}
