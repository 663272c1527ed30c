using System;

using Foundation;
using AppKit;
using System.Collections.Generic;
using System.Linq;
using PrintAgent.Models;
using PrintAgent.Core;
using PrintAgent.Core.Helpers;
using System.ComponentModel;
using System.Timers;

namespace PrintAgent2
{
	[Register ("MainWindowController")]
	public partial class MainWindowController : NSWindowController
	{
		#region -----[ Events ]-----
		/// <summary>
		/// Receives true only when the connection reaches Connected; every other state is passed as
		/// false.
		/// </summary>
		public delegate void StatusChangingHandler(bool isOnline);

		public event StatusChangingHandler StatusChanging;
		#endregion

		/// <summary>
		/// Kept in the same order as the sites combo box's data source, so the selected index maps
		/// straight back to a Contact.
		/// </summary>
		internal List<Contact> _sites = new List<Contact>();

		/// <summary>
		/// Set once StartSignalR has added its handlers and keep-alive timer.
		/// </summary>
		private bool _signalRStarted;

		#region -----[ Constructors; Override: AwakeFromNib; Window ]-----
		public MainWindowController (IntPtr handle) : base (handle)
		{
		}

		[Export ("initWithCoder:")]
		public MainWindowController (NSCoder coder) : base (coder)
		{
		}

		public MainWindowController () : base ("MainWindow")
		{
		}

		/// <summary>
		/// Overriden AwakeFromNib function
		/// </summary>
		public override void AwakeFromNib ()
		{
			// Initialise Settings first thing, so we have local path to settings.db
			Settings.Init ();

			// Set the Window Title
			Window.Title = string.Format("Print Agent 2 ({0})", VersionInfo.Version);

			// Initialize
			textConnectionState.StringValue = "Not connected";

			// Unminimise the app if not configured to "StartMinimised" or connection is not "Connected"
			if (!Settings.StartMinimised || !Settings.IsRegistered || PrintConnection.CurrentConnectionState != "Connected")
				this.ShowWindow (this);

			// Check for registration
			if (!Settings.IsRegistered)
				this.PromptForLogIn ();
			if (Settings.IsRegistered)
				this.StartSignalR ();

			// Bind Sites, Printer, Events and Print queue
			this.BindPresets ();
		}

		/// <summary>
		/// Strongly typed window.
		/// </summary>
		/// <value>The window.</value>
		public new MainWindow Window {
			// Casts the base window; only valid while the XIB's window is a MainWindow.
			get { return (MainWindow)base.Window; }
		}
		#endregion

		#region -----[ Prepare ]-----
		/// <summary>
		/// Runs the sign-in sheet modally and closes the main window if the user cancels or sign-in
		/// does not pass.
		/// </summary>
		private void PromptForLogIn()
		{
			var login_alert = new LoginAlertController ();
			// Returns only after the modal session stops, so the flags below are already final.
			login_alert.show (null, this);

			if (login_alert.Cancelled || !login_alert.LoginPassed) 
			{
				// Close the window
				this.Window.Close ();
			}
		}

		/// <summary>
		/// Bind controls
		/// </summary>
		private void BindPresets()
		{
			// Sites
			this.BindSites();

			// Printers
			this.BindPrinter();

			// Events
			this.BindEvents();

			// Print queue
			this.BindPrintQueue();
		}

		/// <summary>
		/// Start SignalR connection to Hub
		/// </summary>
		private void StartSignalR()
		{
			try
			{
				// Connect
				PrintAgent.Core.PrintConnection.Reconnect (false);

				// Handlers and the keep-alive timer are added on the first run only; a later run
				// (the reconnect button) just connects and shows the state.
				if (_signalRStarted)
				{
					this.ConnectionStatusUpdate();
					return;
				}
				_signalRStarted = true;

				// React to the connection status changes
				PrintAgent.Core.PrintConnection.StatusChanging += (oldState, newState) => 
				{
					// Only Connected counts as online; reconnecting and disconnected states both
					// report offline.
					if (newState == ConnectionStateEnum.Connected)
					{
						OnStatusChanging(true);

						// Settings may need to be refreshed after a reconnection if the Server data was changed
						// i.e update site, update printer classes etc
						PrintAgent.Core.Settings.Init();
					}
					else
						OnStatusChanging(false);

					// May run off the main thread; only ConnectionStatusUpdate touches the UI, and
					// it marshals to the main thread.
					TraceWriter.WriteLine(string.Format("Status changing: {0} - > {1}", oldState, newState ));

					// Refresh connection status in UI
					this.ConnectionStatusUpdate();
				};

				// React to a new print job notification
				PrintAgent.Core.PrintConnection.PrintRequestReceived += () =>
				{
					// Start a print manager process
					try 
					{
						// A new PrintManager per notification; a failure is logged and does not
						// take the connection handler down.
						var pm = new PrintManager();
						pm.PrintQueued ();
					} 
					catch (Exception ex) 
					{
						// Fail quietly
						TraceWriter.Write(new Exception("Failed to start PrintManager.PrintQueued()", ex));
					}

				};

				// Update connection status in UI
				this.ConnectionStatusUpdate();
			}
			catch (Exception ex)
			{
				// Fail quietly
				PrintAgent.Core.TraceWriter.Write (new Exception ("Failed to start PrintConnection.Connect()", ex));
			}

			// Setup a "keep-alive" (re)connection thread, every 45 seconds
			try 
			{
				// One 45 second timer for the life of the window, started on the first run.
				var worker = new BackgroundWorker ();
				worker.DoWork += (object sender, DoWorkEventArgs e) => 
					{
						// The timer keeps firing after DoWork returns; Elapsed runs on thread pool
						// threads, not the worker.
						var aTimer = new Timer();
						aTimer.Elapsed += (source, e2) => 
						{
							PrintAgent.Core.PrintConnection.Reconnect (false);
						};
						// 45000 ms, so Reconnect(false) is called roughly every 45 seconds.
						aTimer.Interval = 45000; // 45 secs
						aTimer.Enabled = true;
					};
				worker.RunWorkerAsync();
			}
			catch (Exception ex)
			{
				// Fail quietly
				PrintAgent.Core.TraceWriter.Write (new Exception ("Failed to start PrintConnection.Connect()", ex));
			}
		}

		/// <summary>
		/// Bind sites control
		/// </summary>
		private void BindSites()
		{
			try
			{
				// The list passed to the combo box data source is this same list, so its indexes
				// match the combo box rows.
				_sites = Settings.Proxy.Get_UserSites();
				comboBoxSites.UsesDataSource = true;
				// Site names are not auto-completed; the data source has no completion override.
				comboBoxSites.Completes = false;
				comboBoxSites.DataSource = new DataSouceSites (_sites);

				// Set the selected site if there currently is a site set
				var site = _sites.SingleOrDefault (p => p.Id == Settings.CurrentSiteId);
				if (site != null)
				{
					var index = _sites.IndexOf (site);
					comboBoxSites.SelectItem (index);
				}
			}
			catch (Exception ex)
			{
				TraceWriter.Write (new Exception ("Failed to bind sites", ex));
			}
		}

		/// <summary>
		/// Bind printer controls
		/// </summary>
		private void BindPrinter()
		{
			try
			{
				// Those installed on this machine
				var win_printers = PrinterHelper.GetAvailablePrinters ();

				// Printers
				comboBoxPrinters.UsesDataSource = true;
				// Lets typing complete to an installed printer name through
				// PrintersDataSouce.CompletedString.
				comboBoxPrinters.Completes = true;
				// Names are listed in GetAvailablePrinters order, so an index into win_printers is
				// also a combo box row.
				comboBoxPrinters.DataSource = new PrintersDataSouce (win_printers.Select (p => p.PrinterName).ToList ());

				// Orientations
				comboBoxOrientations.UsesDataSource = true;
				comboBoxOrientations.Completes = false;
				// These strings are passed to Enum.Parse on save, so they must match
				// OrientationEnum member names exactly.
				comboBoxOrientations.DataSource = new PrintersDataSouce (new List<string>() 
				{
					"Landscape", "Potrait"
				});
				// Defaults to Landscape and Label Printer until a saved printer overrides them
				// below.
				comboBoxOrientations.SelectItem (0);

				// Printer Type
				comboBoxPrinterTypes.UsesDataSource = true;
				comboBoxPrinterTypes.Completes = true;
				// Save treats row 0 as a label printer, so this order must stay as is.
				comboBoxPrinterTypes.DataSource = new PrintersDataSouce (new List<string>() 
				{
					"Label Printer", "A5/A4 Printer"
				});
				comboBoxPrinterTypes.SelectItem (0);

				// If there is already a printer
				if (Settings.Printer != null)
				{
					// Set System Printer
					var pr = win_printers.FirstOrDefault (p => p.PrinterName == Settings.Printer.PrinterPath);
					// A saved printer no longer installed leaves the printer box without a
					// selection.
					if (pr != null)
					{
						var index = win_printers.IndexOf (pr);
						comboBoxPrinters.SelectItem (index);
					}

					// Set Label Description
					textPrinterName.StringValue = Settings.Printer.Name;

					// Rotate
					cbRotate.State = Settings.Printer.Rotate ? NSCellStateValue.On : NSCellStateValue.Off;

					// Orientation
					if (Settings.Printer.Orientation == PrintAgentPrinter.OrientationEnum.Landscape)
						comboBoxOrientations.SelectItem(0);
					else
						comboBoxOrientations.SelectItem(1);

					// Printer Type
					if (Settings.Printer.IsLabelPrinter)
						comboBoxPrinterTypes.SelectItem(0);
					else
						comboBoxPrinterTypes.SelectItem(1);
				}
			}
			catch (Exception ex)
			{
				TraceWriter.Write (new Exception ("Failed to bind printers", ex));
			}
		}
		#endregion

		#region -----[ Controls ]-----
		[Action ("btnSave:")]
		void btnSave (NSObject sender)
		{
		try {
				// Update the selected site, if one is selected
				var selected = comboBoxSites.SelectedIndex < 0 ? null : _sites[(int)comboBoxSites.SelectedIndex];
				if (selected != null && selected.Id != Settings.CurrentSiteId)
				{
					// Update memory config
					Settings.CurrentSiteId = selected.Id;

					// Commit
					Settings.SaveChanges_Site();
				}

				// Build a new Printer entity
				var printer = new PrintAgentPrinter {
					LabelType = PrintAgentPrinter.LabelTypeEnum.A5A4,
					Orientation = PrintAgentPrinter.OrientationEnum.Landscape,
					Rotate = false,
					SiteId = Settings.CurrentSiteId,
					PrintAgentId = Settings.Agent.Id
				};

				// If it's current, update with the current values
				if (Settings.Printer != null && Settings.Printer.Id > 0)
					printer = Settings.Printer;

				// We'll start by setting top priority values
				printer.PrinterPath = comboBoxPrinters.SelectedCell.StringValue;
				// An empty description falls back to the printer path as the name.
				printer.Name = string.IsNullOrEmpty (textPrinterName.StringValue) ? printer.PrinterPath : textPrinterName.StringValue;

				// Set the orientation
				printer.Orientation = (PrintAgentPrinter.OrientationEnum) Enum.Parse (typeof(PrintAgentPrinter.OrientationEnum), comboBoxOrientations.SelectedCell.StringValue);

				// Rotate
				printer.Rotate = cbRotate.State == NSCellStateValue.On;

				// Is Printer
				printer.IsLabelPrinter = comboBoxPrinterTypes.SelectedIndex == 0;

				// Send it off
				Settings.Proxy.Post_AddPrinter (printer);

				// Refresh printers
				Settings.RefreshPrinters ();

				// Save settings
				Settings.SaveChanges ();
			}
			catch (Exception ex)
			{
				TraceWriter.Write (new Exception ("Failed to save site/printer", ex));
			}
		}

		/// <summary>
		/// StartSignalR adds its handlers and timer on the first run only; see the notes there.
		/// </summary>
		[Action ("btnReconnect:")]
		void btnReconnect (NSObject sender)
		{
			// Drop the connection (if any) and re-start
			this.StartSignalR ();
		}
		#endregion

		#region -----[ Events ]-----
		/// <summary>
		/// Method to execute on the StatusChanging event
		/// </summary>
		/// <param name="isOnline">If set to <c>true</c> is online.</param>
		private void OnStatusChanging(bool isOnline)
		{
			// Trigger public event
			if (StatusChanging != null)
				StatusChanging (isOnline);
		}

		/// <summary>
		/// Reflect changes in connection state in UI
		/// </summary>
		private void ConnectionStatusUpdate()
		{
			// The state label may only be changed on the main thread, while status events arrive
			// from connection threads.
			try
			{
				// Reflect connection status
				this.InvokeOnMainThread (() => 
				{
					textConnectionState.StringValue = PrintConnection.CurrentConnectionState;
				});
			}
			catch (Exception ex)
			{
				// Fail quietly
				TraceWriter.Write (new Exception ("Failed to ConnectionStatusUpdate()", ex));
			}
		}
		#endregion

		#region -----[ Event Logs ]-----
		/// <summary>
		/// Bind Event logs
		/// </summary>
		private void BindEvents()
		{
			try
			{
				// Subscribes once per bind; the list only arrives through this event, which also
				// reloads the table.
				Settings.EventLogsChanged += new EventLogsHandler (Settings_EventLogsChanged);

				// Fire Settings open event
				Settings.WriteEvent ("Opened settings");

				// Setup
				this.tableViewEvents.DataSource = new Extends.EventsTableDataSource (this);
				// EventLogs stays null until the first EventLogsChanged, so row count throws
				// unless WriteEvent above raises it.
				this.tableViewEvents.ReloadData ();
			}
			catch (Exception ex)
			{
				// Fail quietly
				TraceWriter.Write (new Exception ("Failed to bind events", ex));
			}
		}

		/// <summary>
		/// Handles changes to the event logs.
		/// </summary>
		/// <param name="list">List.</param>
		void Settings_EventLogsChanged (List<EventMessage> list)
		{
			// Newest first; the table reads this list directly and is reloaded on the main thread,
			// without waiting, so a print run holding its lock never waits for the UI.
			try
			{
				// Update and sort by date
				this.EventLogs = list.OrderByDescending (p => p.EventDT).ToList ();
				this.BeginInvokeOnMainThread (() => this.tableViewEvents.ReloadData ());
			}
			catch (Exception ex)
			{
				// Fail quietly
				TraceWriter.Write (new Exception ("Failed to process EventsLogsChanges", ex));
			}
		}

		/// <summary>
		/// Gets or sets the event logs.
		/// </summary>
		/// <value>The event logs.</value>
		public List<EventMessage> EventLogs { get; set; }
		#endregion

		#region -----[ Print Queue ]-----
		/// <summary>
		/// Gets or sets the queue.
		/// </summary>
		/// <value>The queue.</value>
		public List<PrintQueueSummary> Queue { get; set; }

		/// <summary>
		/// Binds the print queue.
		/// </summary>
		void BindPrintQueue()
		{
			// Assigns an empty list first, then replaces it with the proxy result, which may be
			// null.
			try
			{
				// Init
				Queue = new List<PrintQueueSummary>();

				// Get
				Queue = Settings.Proxy.Get_PendingPrintJobsView();

				// Setup
				this.tableViewQueue.DataSource = new Extends.PrintQueueTableDataSouce (this);
				// Rebinding creates a new data source each time; the old one is dropped.
				this.tableViewQueue.ReloadData ();
			}
			catch (Exception ex)
			{
				// Fail quietly
				TraceWriter.Write (new Exception ("Failed to bind print queue", ex));
			}
		}

		/// <summary>
		/// We want to allow manual refresh for immediate accuracy
		/// </summary>
		[Action ("btnRefresh:")]
		void btnRefresh (NSObject sender)
		{
		// BindPrintQueue catches its own errors, so this handler only logs failures outside it.
		try
			{
				// Setup
				this.BindPrintQueue ();
			}
			catch (Exception ex)
			{
				// Fail quietly
				TraceWriter.Write (new Exception ("Failed to refresh print queue", ex));
			}
		}
		/// <summary>
		/// For debugging purposes, we want to allow manual invokation
		/// </summary>
		[Action ("btnPrint:")]
		void btnPrint (NSObject sender)
		{
			// Start a print manager process
			var pm = new PrintManager();
			// Runs outside any try/catch, so an exception here is not logged like the notified
			// path.
			pm.PrintQueued ();
		}
		#endregion
		
		#region -----[ PrintersDataSource ]-----
		/// <summary>
		/// Generic string data source; completion and lookup ignore case, so a typed name matches
		/// an installed printer in any case.
		/// </summary>
		private class PrintersDataSouce : NSComboBoxDataSource
		{
			List<string> items = new List<string>();

			public PrintersDataSouce (List<string> list)
			{
				items = list;
			}

			public override string CompletedString (NSComboBox comboBox, string uncompletedString)
			{
				// Returns the first item starting with the typed text, or null when nothing
				// matches.
				return items.Find(n => n.StartsWith(uncompletedString, StringComparison.OrdinalIgnoreCase));
			}

			public override int IndexOfItem (NSComboBox comboBox, string value)
			{
				// Returns -1 when the value is not in the list.
				return items.FindIndex (n => n.Equals (value, StringComparison.OrdinalIgnoreCase));
			}

			public override int ItemCount (NSComboBox comboBox)
			{
				return items.Count;
			}

			public override NSObject ObjectValueForItem (NSComboBox comboBox, int index)
			{
				// Index must be in range; the combo box asks only below ItemCount.
				return NSObject.FromObject (items[index]);
			}
		}
		#endregion

		#region -----[ DataSouceSites ]-----
		/// <summary>
		/// Data Source for Sites
		/// </summary>
		private class DataSouceSites : NSComboBoxDataSource
		{
			/// <summary>
			/// Keeps the same list instance passed in, so it shares indexes with the controller's
			/// _sites.
			/// </summary>
			List<Contact> sites = new List<Contact>();

			public DataSouceSites (List<Contact> list)
			{
				sites = list;
			}

			public override int ItemCount (NSComboBox comboBox)
			{
				return sites.Count;
			}

			public override NSObject ObjectValueForItem (NSComboBox comboBox, int index)
			{
				return NSObject.FromObject (sites[index].Name);
			}
		}
		#endregion
	}
}
