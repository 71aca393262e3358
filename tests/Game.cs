using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host (or the example) as the player would, with typed commands and its own PlayerPrefs file.
/// </summary>
public class Game
{
	public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
	public string Errors { get; private set; }

	/// <summary>Seeds PlayerPrefs: "int Level.AbandonedAttic.TotalScore 1600" a line.</summary>
	public Game(params string[] prefs)
	{
		File.WriteAllLines(PrefsFile, prefs.Select(p => string.Join("\t", p.Split(' ', 3))));
	}

	public string Run(params string[] commands)
	{
		return Start("host.dll", commands);
	}

	public static string Example(params string[] lines)
	{
		return new Game().Start("example.dll", lines);
	}

	private string Start(string program, string[] commands)
	{
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, program))
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
		};
		info.Environment["PLAYERPREFS"] = PrefsFile;
		using (var process = Process.Start(info))
		{
			var error = process.StandardError.ReadToEndAsync();
			foreach (var command in commands) process.StandardInput.WriteLine(command);
			process.StandardInput.Close();
			var output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Errors = error.Result;
			Assert.Equal("", Errors);
			return output;
		}
	}

	/// <summary>The output of the last `look` of a run.</summary>
	public static string[] LastLook(string output)
	{
		var lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
		var start = Array.FindLastIndex(lines, l => l.StartsWith("screen "));
		return lines.Skip(start).TakeWhile(l => l.Length > 0).ToArray();
	}

	public static string Text(string[] look, string name)
	{
		var line = look.FirstOrDefault(l => l.StartsWith("text " + name + ": "));
		return line == null ? null : line.Substring(("text " + name + ": ").Length);
	}
}
