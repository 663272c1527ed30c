using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace PrintAgent.Core.Helpers
{
	/// <summary>
	/// A printer installed on this machine (a CUPS destination).
	/// </summary>
	public class InstalledPrinter
	{
		public string PrinterName { get; set; }
	}

	public static class PrinterHelper
	{
		/// <summary>
		/// The CUPS destinations on this machine, in the order lpstat lists them.
		/// </summary>
		public static List<InstalledPrinter> GetAvailablePrinters ()
		{
			return Run ("lpstat", new [] { "-e" }, null)
				.Split ('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
				.Select (name => new InstalledPrinter { PrinterName = name })
				.ToList ();
		}

		/// <summary>
		/// Runs a CUPS command with the bytes as its standard input; returns its output, or throws
		/// with its error text when it fails.
		/// </summary>
		internal static string Run (string command, IEnumerable<string> arguments, byte [] input)
		{
			var info = new ProcessStartInfo (command, arguments) {
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			using (var process = Process.Start (info))
			{
				var error = process.StandardError.ReadToEndAsync ();
				var output = process.StandardOutput.ReadToEndAsync ();
				if (input != null)
					process.StandardInput.BaseStream.Write (input, 0, input.Length);
				process.StandardInput.Close ();
				process.WaitForExit ();
				if (process.ExitCode != 0)
					throw new InvalidOperationException (string.Format ("{0} failed: {1}", command, error.Result.Trim ()));
				return output.Result;
			}
		}
	}
}
