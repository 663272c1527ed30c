using Foundation;

namespace PrintAgent2
{
	partial class MainWindowController
	{
		[Outlet]
		AppKit.NSButton cbRotate { get; set; }

		[Outlet]
		AppKit.NSComboBox comboBoxOrientations { get; set; }

		[Outlet]
		AppKit.NSComboBox comboBoxPrinters { get; set; }

		[Outlet]
		AppKit.NSComboBox comboBoxPrinterTypes { get; set; }

		[Outlet]
		AppKit.NSComboBox comboBoxSites { get; set; }

		[Outlet]
		AppKit.NSTableView tableViewEvents { get; set; }

		[Outlet]
		AppKit.NSTableView tableViewQueue { get; set; }

		[Outlet]
		AppKit.NSTextField textConnectionState { get; set; }

		[Outlet]
		AppKit.NSTextField textPrinterName { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (cbRotate != null) {
				cbRotate.Dispose ();
				cbRotate = null;
			}

			if (comboBoxOrientations != null) {
				comboBoxOrientations.Dispose ();
				comboBoxOrientations = null;
			}

			if (comboBoxPrinters != null) {
				comboBoxPrinters.Dispose ();
				comboBoxPrinters = null;
			}

			if (comboBoxPrinterTypes != null) {
				comboBoxPrinterTypes.Dispose ();
				comboBoxPrinterTypes = null;
			}

			if (comboBoxSites != null) {
				comboBoxSites.Dispose ();
				comboBoxSites = null;
			}

			if (tableViewEvents != null) {
				tableViewEvents.Dispose ();
				tableViewEvents = null;
			}

			if (tableViewQueue != null) {
				tableViewQueue.Dispose ();
				tableViewQueue = null;
			}

			if (textConnectionState != null) {
				textConnectionState.Dispose ();
				textConnectionState = null;
			}

			if (textPrinterName != null) {
				textPrinterName.Dispose ();
				textPrinterName = null;
			}
		}
	}
}
