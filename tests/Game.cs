using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host (or the example) as the player would, with typed commands and its own PlayerPrefs file.
/// </summary>
public class Game
{
	public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	/// <summary>Seeds PlayerPrefs: "int Level.AbandonedAttic.TotalScore 1600" a line.</summary>
	public Game(params string[] prefs)
	{
		File.WriteAllLines(PrefsFile, prefs.Select(p => string.Join("\t", p.Split(' ', 3))));
	}

	/// <summary>All commands at once; returns the whole output.</summary>
	public string Run(params string[] commands)
	{
		var host = Open();
		host.Send(commands);
		return host.End();
	}

	public Session Open(string program = "host.dll")
	{
		return new Session(program, PrefsFile);
	}

	public static string Example(params string[] lines)
	{
		var example = new Game().Open("example.dll");
		example.Send(lines);
		return example.End();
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

	public class Session
	{
		readonly Process process;
		readonly Task<string> errors;

		public Session(string program, string prefsFile)
		{
			var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, program))
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			};
			info.Environment["PLAYERPREFS"] = prefsFile;
			process = Process.Start(info);
			errors = process.StandardError.ReadToEndAsync();
		}

		public void Send(params string[] commands)
		{
			foreach (var command in commands) process.StandardInput.WriteLine(command);
		}

		/// <summary>Sends commands and reads their answers, up to the answer to "?", an unknown command.</summary>
		public string[] Do(params string[] commands)
		{
			Send(commands.Append("?").ToArray());
			var lines = new List<string>();
			for (var l = process.StandardOutput.ReadLine(); l != "unknown command"; l = process.StandardOutput.ReadLine()) lines.Add(l ?? throw new Exception("host ended"));
			return lines.ToArray();
		}

		/// <summary>Ends the input; returns the rest of the output, with no errors printed.</summary>
		public string End()
		{
			process.StandardInput.Close();
			var output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.Equal("", errors.Result);
			return output;
		}
	}
}
