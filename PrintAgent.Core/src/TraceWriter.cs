using System;
using System.IO;

namespace PrintAgent.Core
{
	/// <summary>
	/// Appends timestamped lines to trace.log in the settings folder.
	/// </summary>
	public static class TraceWriter
	{
		private static readonly object sync = new object ();

		/// <summary>
		/// Writes the whole exception, inner exceptions and stack traces included.
		/// </summary>
		public static void Write (Exception ex)
		{
			WriteLine (ex.ToString ());
		}

		public static void WriteLine (string message)
		{
			try
			{
				lock (sync)
				{
					Directory.CreateDirectory (Settings.Folder);
					File.AppendAllText (Path.Combine (Settings.Folder, "trace.log"), string.Format ("{0:yyyy-MM-dd HH:mm:ss.fff} {1}{2}", DateTime.Now, message, Environment.NewLine));
				}
			}
			catch (IOException)
			{
				// Tracing must not take down the caller that is reporting a failure.
			}
		}
	}
}
