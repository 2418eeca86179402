using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the host program from the start, on a fresh save, with the given commands; returns what it printed.
/// </summary>
static class Player
{
	public static string Run(string commands, string dataPath = null)
	{
		var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "UnityPlayer.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		start.Environment["UNITY_PERSISTENT_DATA_PATH"] = dataPath ?? NewDataPath();
		using (var process = Process.Start(start))
		{
			process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}

	/// <summary>A fresh folder for a run's saved data, for tests that read or prepare it.</summary>
	public static string NewDataPath()
	{
		return Path.Combine(Path.GetTempPath(), "knife-play-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>What the last `show` printed.</summary>
	public static string LastShow(string output)
	{
		return output.Substring(output.LastIndexOf("> show"));
	}
}
