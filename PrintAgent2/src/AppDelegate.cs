/*
 * Once launching finishes, builds the main window controller and brings its window to the front as
 * the key window.
 */
using Foundation;
using AppKit;

namespace PrintAgent2
{
	[Register ("AppDelegate")]
	public class AppDelegate : NSApplicationDelegate
	{
		MainWindowController mainWindowController;

		public AppDelegate ()
		{
		}

		public override void FinishedLaunching (NSObject notification)
		{
			mainWindowController = new MainWindowController ();
			mainWindowController.Window.MakeKeyAndOrderFront (this);
		}
	}
}
