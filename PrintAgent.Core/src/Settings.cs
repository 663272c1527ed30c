using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using PrintAgent.Models;

namespace PrintAgent.Core
{
	public delegate void EventLogsHandler (List<EventMessage> list);

	/// <summary>
	/// The agent's settings, kept in settings.db (one key/value table) in the settings folder, and
	/// what the server says of this agent.
	/// </summary>
	public static class Settings
	{
		private static readonly List<EventMessage> eventLogs = new List<EventMessage> ();

		/// <summary>
		/// Raised with the whole event list each time an event is written, on the writer's thread.
		/// </summary>
		public static event EventLogsHandler EventLogsChanged;

		public static string Folder {
			get { return Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "PrintAgent2"); }
		}

		public static string DatabasePath {
			get { return Path.Combine (Folder, "settings.db"); }
		}

		public static string ServerUrl { get; set; }
		public static Guid UId { get; set; }
		public static string UserName { get; set; }
		public static string Password { get; set; }
		public static int CurrentSiteId { get; set; }
		public static bool StartMinimised { get; set; }

		public static string MachineName {
			get { return Environment.MachineName; }
		}

		public static ServiceProxy Proxy { get; private set; }

		/// <summary>
		/// This install's agent, set by a successful sign-in.
		/// </summary>
		public static Models.PrintAgent Agent { get; set; }

		public static bool IsRegistered {
			get { return Agent != null; }
		}

		/// <summary>
		/// The agent's printer (the first of its printers), or null.
		/// </summary>
		public static PrintAgentPrinter Printer { get; set; }

		/// <summary>
		/// Loads the stored values and signs in again with the stored user name and password; run
		/// at start and after every reconnect. A server that cannot be reached is traced.
		/// </summary>
		public static void Init ()
		{
			Directory.CreateDirectory (Folder);
			var stored = new Dictionary<string, string> ();
			using (var db = Open ())
			{
				using (var create = db.CreateCommand ())
				{
					create.CommandText = "CREATE TABLE IF NOT EXISTS Settings (Key TEXT PRIMARY KEY, Value TEXT)";
					create.ExecuteNonQuery ();
				}
				using (var select = db.CreateCommand ())
				{
					select.CommandText = "SELECT Key, Value FROM Settings";
					using (var reader = select.ExecuteReader ())
						while (reader.Read ())
							stored [reader.GetString (0)] = reader.IsDBNull (1) ? null : reader.GetString (1);
				}
			}

			ServerUrl = stored.GetValueOrDefault ("ServerUrl") ?? "http://localhost:5000/";
			UId = stored.ContainsKey ("UId") ? Guid.Parse (stored ["UId"]) : Guid.NewGuid ();
			UserName = stored.GetValueOrDefault ("UserName");
			Password = stored.GetValueOrDefault ("Password");
			CurrentSiteId = stored.ContainsKey ("CurrentSiteId") ? int.Parse (stored ["CurrentSiteId"]) : 0;
			StartMinimised = stored.ContainsKey ("StartMinimised") && bool.Parse (stored ["StartMinimised"]);
			// Keeps the UId made for a new install.
			SaveChanges ();

			Proxy = new ServiceProxy (ServerUrl);
			Agent = null;
			Printer = null;
			if (string.IsNullOrEmpty (UserName) || string.IsNullOrEmpty (Password))
				return;
			try
			{
				if (Proxy.ValidateUser (UserName, Password))
					RefreshPrinters ();
			}
			catch (Exception ex)
			{
				TraceWriter.Write (new Exception ("Failed to sign in with the stored user", ex));
			}
		}

		public static void SaveChanges ()
		{
			var values = new Dictionary<string, string> {
				["ServerUrl"] = ServerUrl,
				["UId"] = UId.ToString (),
				["UserName"] = UserName,
				["Password"] = Password,
				["CurrentSiteId"] = CurrentSiteId.ToString (),
				["StartMinimised"] = StartMinimised.ToString (),
			};
			using (var db = Open ())
			using (var transaction = db.BeginTransaction ())
			{
				foreach (var pair in values)
				{
					using (var save = db.CreateCommand ())
					{
						save.Transaction = transaction;
						save.CommandText = "INSERT OR REPLACE INTO Settings (Key, Value) VALUES ($key, $value)";
						save.Parameters.AddWithValue ("$key", pair.Key);
						save.Parameters.AddWithValue ("$value", (object)pair.Value ?? DBNull.Value);
						save.ExecuteNonQuery ();
					}
				}
				transaction.Commit ();
			}
		}

		/// <summary>
		/// Moves the agent to CurrentSiteId on the server, then saves.
		/// </summary>
		public static void SaveChanges_Site ()
		{
			Agent = Proxy.Post_AgentSite (CurrentSiteId);
			SaveChanges ();
		}

		public static void RefreshPrinters ()
		{
			Agent.Printers = Proxy.Get_AgentPrinters ();
			Printer = Agent.Printers.FirstOrDefault ();
		}

		public static void WriteEvent (string message)
		{
			List<EventMessage> list;
			lock (eventLogs)
			{
				eventLogs.Add (new EventMessage { EventDT = DateTime.Now, Message = message });
				list = eventLogs.ToList ();
			}
			EventLogsChanged?.Invoke (list);
		}

		private static SqliteConnection Open ()
		{
			var db = new SqliteConnection (new SqliteConnectionStringBuilder { DataSource = DatabasePath }.ToString ());
			db.Open ();
			return db;
		}
	}
}
