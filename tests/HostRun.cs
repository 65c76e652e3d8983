using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
	/// <summary>
	/// Runs the host (example/) as its own process, as a player would start it, with typed
	/// commands on its standard input; returns what it printed.
	/// </summary>
	public static class HostRun
	{
		public static string NewDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "seabattle-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static string Run(string dataFolder, string commands, string extraArgs = "")
		{
			string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
			var info = new ProcessStartInfo("dotnet", "\"" + host + "\" --data \"" + dataFolder + "\" " + extraArgs) {
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
				UseShellExecute = false, WorkingDirectory = dataFolder,
			};
			using (Process p = Process.Start(info)) {
				var err = p.StandardError.ReadToEndAsync();
				var output = p.StandardOutput.ReadToEndAsync();
				p.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
				p.StandardInput.Close();
				if (!p.WaitForExit(120000)) {
					p.Kill(true);
					throw new TimeoutException("host did not finish: " + output.Result);
				}
				return output.Result + err.Result;
			}
		}
	}

	/// <summary>
	/// A host kept running between commands, for a player who reads the screen before acting.
	/// </summary>
	public sealed class HostSession : IDisposable
	{
		readonly Process p;

		public HostSession(string dataFolder, string extraArgs = "")
		{
			string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
			p = Process.Start(new ProcessStartInfo("dotnet", "\"" + host + "\" --data \"" + dataFolder + "\" " + extraArgs) {
				RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = dataFolder,
			});
		}

		/// <summary>Runs one command and returns what it printed (a "step 0" marks where it ends).</summary>
		public string Send(string command)
		{
			p.StandardInput.Write(command + "\nstep 0\n");
			p.StandardInput.Flush();
			var text = new System.Text.StringBuilder();
			string line;
			while ((line = p.StandardOutput.ReadLine()) != null && line != "> step 0") text.AppendLine(line);
			return text.ToString();
		}

		public void Dispose()
		{
			p.StandardInput.Close();
			if (!p.WaitForExit(10000)) p.Kill(true);
			p.Dispose();
		}
	}
}
