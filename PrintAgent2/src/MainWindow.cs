using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;

using Foundation;
using AppKit;
using PrintAgent.Core;
using PrintAgent.Models;
using PrintAgent.Core.Helpers;

namespace PrintAgent2
{
	/// <summary>
	/// Registered under this name so the XIB can instantiate this managed class for its window.
	/// </summary>
	[Register ("MainWindow")]
	public class MainWindow : NSWindow
	{
		#region Constructors
 
		// Called when created from unmanaged code
		public MainWindow (IntPtr handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public MainWindow (NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}
		#endregion
	}
}

#region -----[ Extends ]-----
namespace PrintAgent2.Extends
{
	#region -----[ EventsTableDataSource ]-----
	/// <summary>
	/// Feeds the event table from the controller's EventLogs, read fresh on every call so a reload
	/// shows the latest list.
	/// </summary>
	public class EventsTableDataSource : NSTableViewDataSource
	{
		public EventsTableDataSource (MainWindowController controller)
		{
			this.MyController = controller;
		}

		private MainWindowController MyController { get; set; }

		public override nint GetRowCount (NSTableView tableView)
		{
			// With no controller there are no rows; EventLogs itself must be set before the table
			// reloads, or Count throws.
			return MyController == null ? 0 : MyController.EventLogs.Count;
		}

		/// <summary>
		/// Cells are chosen by the column identifier set in the XIB; an identifier matching no case
		/// shows an empty cell.
		/// </summary>
		public override NSObject GetObjectValue (NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			// Get the Identifier for faster lookup and switching
			string ident = tableColumn.Identifier.ToString ();

			// Retrieve the event
			var m = MyController.EventLogs [(int)row];

			// What are we being asked for?
			switch (ident) 
			{
			case "COLUMN_TIME":
				// Shows only the short time, so events from different days with the same time look
				// alike.
				return (NSString)m.EventDT.ToShortTimeString();
			case "COLUMN_EVENT":
				return (NSString)m.Message;
			default:
				// Just make space for the column - caller should already have set it
				return (NSString)string.Empty;
			}
		}
	}

	#endregion

	#region -----[ PrintQueueTableDataSouce ]-----
	/// <summary>
	/// Feeds the print queue table from the controller's Queue, which BindPrintQueue replaces on
	/// each refresh.
	/// </summary>
	public class PrintQueueTableDataSouce : NSTableViewDataSource
	{
		public PrintQueueTableDataSouce (MainWindowController controller)
		{
			this.MyController = controller;
		}

		private MainWindowController MyController { get; set; }

		public override nint GetRowCount (NSTableView tableView)
		{
			// Queue stays null if the proxy call in BindPrintQueue throws after the table was
			// bound, so Count would fail on a later reload.
			return MyController == null ? 0 : MyController.Queue.Count;
		}

		public override NSObject GetObjectValue (NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			// Get the Identifier for faster lookup and switching
			string ident = tableColumn.Identifier.ToString ();

			// Retrieve the queued job
			var m = MyController.Queue [(int)row];

			// What are we being asked for?
			switch (ident) 
			{
			case "COLUMN_CONSIGNEE":
				return (NSString)m.Consignee;
			case "COLUMN_CONNOTE":
				return (NSString)m.Connote;
			case "COLUMN_STATE":
				return (NSString)m.SuburbState;
			case "COLUMN_PARTS":
				return (NSString)m.Parts.ToString();
			case "COLUMN_QUEUED":
				// Day of month and month name, then 24-hour time, e.g. "24-Mar 14:05".
				return (NSString)m.QueuedDT.ToString("dd-MMM HH:mm");
			case "COLUMN_BY":
				// Lowercased so the same user shows one way whatever case the server returns.
				return (NSString)m.QueuedBy.ToLowerInvariant();
			default:
				// Just make space for the column - caller should already have set it
				return (NSString)string.Empty;
			}
		}
	}
	#endregion
}
#endregion	
