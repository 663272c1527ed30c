// Stand-in for Xamarin.Mac's AppKit windows and controls: only the members Print Agent 2 calls,
// plus what the stand-in's nib loader and `show` command need.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace AppKit
{
	public enum NSCellStateValue
	{
		Off = 0,
		On = 1,
	}

	public class NSCell : NSObject
	{
		string stringValue = string.Empty;

		/// <summary>Never null, as in Cocoa.</summary>
		public string StringValue {
			get { return stringValue; }
			set { stringValue = value ?? string.Empty; }
		}
	}

	/// <summary>A control from a nib; Name is its outlet, when the File's Owner has one for it.</summary>
	public class NSView : NSObject
	{
		internal string Name { get; set; }

		internal virtual string Describe () { return null; }
	}

	public class NSControl : NSView
	{
		internal NSCell Cell { get; } = new NSCell ();

		public string StringValue {
			get { return Cell.StringValue; }
			set { Cell.StringValue = value; }
		}

		internal override string Describe ()
		{
			return Name == null ? "label: " + StringValue : string.Format ("{0}: \"{1}\"", Name, StringValue);
		}
	}

	public class NSTextField : NSControl
	{
	}

	public class NSSecureTextField : NSTextField
	{
		internal override string Describe ()
		{
			return string.Format ("{0}: \"{1}\"", Name, new string ('*', StringValue.Length));
		}
	}

	public class NSButton : NSControl
	{
		internal bool IsCheckBox { get; set; }
		internal string Selector { get; set; }
		internal NSObject Target { get; set; }

		public NSCellStateValue State { get; set; }

		internal override string Describe ()
		{
			if (IsCheckBox)
				return string.Format ("{0} [{1}] {2}", Name, State == NSCellStateValue.On ? "x" : " ", StringValue);
			return string.Format ("button \"{0}\" -> {1}", StringValue, Selector);
		}
	}

	public class NSComboBoxDataSource : NSObject
	{
		/// <summary>
		/// These base methods return a fixed value in this stub (no items, no match), unlike
		/// Xamarin.Mac, where calling the base of these model methods throws
		/// You_Should_Not_Call_base_In_This_Method.
		/// </summary>
		public virtual int ItemCount (NSComboBox comboBox) { return 0; }
		public virtual NSObject ObjectValueForItem (NSComboBox comboBox, int index) { return null; }
		public virtual string CompletedString (NSComboBox comboBox, string uncompletedString) { return null; }
		public virtual int IndexOfItem (NSComboBox comboBox, string value) { return -1; }
	}

	public class NSComboBox : NSTextField
	{
		public bool UsesDataSource { get; set; }
		public bool Completes { get; set; }
		public NSComboBoxDataSource DataSource { get; set; }
		public nint SelectedIndex { get; private set; } = -1;
		public NSCell SelectedCell { get { return Cell; } }

		public void SelectItem (nint index)
		{
			if (index >= 0 && (DataSource == null || index >= DataSource.ItemCount (this)))
				throw new ArgumentOutOfRangeException (nameof (index));
			SelectedIndex = index;
			if (index >= 0)
				StringValue = DataSource.ObjectValueForItem (this, (int)index)?.ToString ();
		}

		/// <summary>Typing: completes the text when Completes is set and selects the item it names.</summary>
		internal void Type (string text)
		{
			if (Completes && DataSource != null && text.Length > 0)
				text = DataSource.CompletedString (this, text) ?? text;
			StringValue = text;
			SelectedIndex = DataSource == null ? -1 : DataSource.IndexOfItem (this, text);
		}

		internal override string Describe ()
		{
			var count = DataSource == null ? 0 : DataSource.ItemCount (this);
			var items = Enumerable.Range (0, count).Select (i => DataSource.ObjectValueForItem (this, i)?.ToString ());
			return string.Format ("{0}: \"{1}\" (selected {2}) items [{3}]", Name, StringValue, SelectedIndex, string.Join (" | ", items));
		}
	}

	public class NSTableColumn : NSObject
	{
		public string Identifier { get; set; }
	}

	public class NSTableViewDataSource : NSObject
	{
		/// <summary>
		/// Returns zero rows and null cells in this stub, unlike Xamarin.Mac, where calling the
		/// base of these data source model methods throws You_Should_Not_Call_base_In_This_Method.
		/// </summary>
		public virtual nint GetRowCount (NSTableView tableView) { return 0; }
		public virtual NSObject GetObjectValue (NSTableView tableView, NSTableColumn tableColumn, nint row) { return null; }
	}

	public class NSTableView : NSView
	{
		nint rows;

		internal List<NSTableColumn> Columns { get; } = new List<NSTableColumn> ();

		public NSTableViewDataSource DataSource { get; set; }

		/// <summary>Reads the row count now; cells are read when the table is drawn.</summary>
		public void ReloadData ()
		{
			rows = DataSource == null ? 0 : DataSource.GetRowCount (this);
		}

		internal override string Describe ()
		{
			var lines = new List<string> { string.Format ("{0}: {1} rows [{2}]", Name, rows, string.Join (" | ", Columns.Select (c => c.Identifier))) };
			for (nint row = 0; row < rows; row++)
				lines.Add ("  " + string.Join (" | ", Columns.Select (c => DataSource.GetObjectValue (this, c, row)?.ToString ())));
			return string.Join (Environment.NewLine, lines);
		}
	}

	public class NSWindow : NSObject
	{
		bool released;

		public NSWindow (IntPtr handle) : base (handle) { }
		public NSWindow (NSCoder coder) : base (coder) { }

		public string Title { get; set; }

		internal bool IsVisible { get; set; }
		internal List<NSView> Views { get; } = new List<NSView> ();

		public void MakeKeyAndOrderFront (NSObject sender)
		{
			// A closed nib window is released, as by default in Cocoa; it does not come back.
			IsVisible = !released;
		}

		public void OrderOut (NSObject sender)
		{
			IsVisible = false;
		}

		public void Close ()
		{
			IsVisible = false;
			released = true;
		}
	}

	public class NSWindowController : NSObject
	{
		readonly string nibName;
		bool nibLoaded;
		NSWindow window;

		public NSWindowController (IntPtr handle) : base (handle) { }
		public NSWindowController (NSCoder coder) : base (coder) { }
		public NSWindowController (string windowNibName) { nibName = windowNibName; }

		/// <summary>Loads the nib on first read; AwakeFromNib runs after the window is set.</summary>
		public NSWindow Window {
			get {
				if (window == null && nibName != null && !nibLoaded) {
					nibLoaded = true;
					NibLoader.Load (nibName, this);
				}
				return window;
			}
			set { window = value; }
		}

		public void ShowWindow (NSObject sender)
		{
			Window.MakeKeyAndOrderFront (sender);
		}
	}

	public class NSApplicationDelegate : NSObject
	{
		public virtual void FinishedLaunching (NSObject notification) { }
	}
}
