using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;

/// <summary>
/// Runs the built host (example/) as a child process, as a player would: commands on standard
/// input, what the game and the stand-ins print on standard output.
/// </summary>
static class Host
{
    public static string Run(string commands, string arguments = "", params (string name, string value)[] environment)
    {
        var startInfo = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" " + arguments)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        foreach (var (name, value) in environment) startInfo.Environment[name] = value;

        using var process = Process.Start(startInfo);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(commands.Trim().Replace("\r", "") + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        if (!process.WaitForExit(120000)) process.Kill();
        error.Wait();
        return output;
    }

    /// <summary>
    /// A copy of the stand-in server's title file, changed by edit, for PLAYFAB_TITLE.
    /// </summary>
    public static (string, string) Title(Action<JsonObject> edit)
    {
        var title = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayFab", "title.json"))).AsObject();
        edit(title);
        string path = Path.Combine(Path.GetTempPath(), "title-" + Guid.NewGuid() + ".json");
        File.WriteAllText(path, title.ToJsonString());
        return ("PLAYFAB_TITLE", path);
    }

    /// <summary>
    /// A copy of the host's config.json, changed by edit, as the host's argument.
    /// </summary>
    public static string Config(Func<string, string> edit)
    {
        string path = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid() + ".json");
        File.WriteAllText(path, edit(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json"))));
        return "\"" + path + "\"";
    }

    /// <summary>
    /// The part of the output after the first line that contains marker.
    /// </summary>
    public static string After(this string output, string marker)
    {
        int index = output.IndexOf(marker, StringComparison.Ordinal);
        Xunit.Assert.True(index >= 0, "missing: " + marker + "\n" + output);
        return output.Substring(index + marker.Length);
    }
}
