// Stand-in for Xamarin.Mac's NSApplication: starts the app from Info.plist and its main nib, and
// runs a run loop that takes typed commands from standard input (show, type, select, check,
// click, wait, quit) and work posted from other threads.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
	public class NSApplication : NSObject
	{
		static readonly object gate = new object ();
		static BlockingCollection<Action> work = new BlockingCollection<Action> ();
		static Thread mainThread;
		static bool running;
		static bool quit;
		static readonly Stack<NSWindow> modal = new Stack<NSWindow> ();
		bool stopModal;

		internal static List<NSWindow> Windows { get; } = new List<NSWindow> ();

		public static NSApplication SharedApplication { get; private set; }

		public NSApplicationDelegate Delegate { get; set; }

		public static void Init ()
		{
			SharedApplication = new NSApplication ();
			mainThread = Thread.CurrentThread;
		}

		/// <summary>Loads the NSMainNibFile of Info.plist, calls FinishedLaunching, then runs the run loop until quit.</summary>
		public static void Main (string [] args)
		{
			var plist = XDocument.Load (Path.Combine (AppContext.BaseDirectory, "Info.plist"));
			var key = plist.Descendants ("key").First (k => k.Value == "NSMainNibFile");
			var mainNib = ((XElement)key.NextNode).Value;

			lock (gate) {
				work = new BlockingCollection<Action> ();
				mainThread = Thread.CurrentThread;
				running = true;
				quit = false;
			}
			Windows.Clear ();
			ReadCommands (Console.In, work);

			NibLoader.Load (mainNib, SharedApplication);
			SharedApplication.Delegate?.FinishedLaunching (SharedApplication);
			RunLoop (() => false);

			lock (gate)
				running = false;
			while (work.TryTake (out var left))
				left ();
		}

		/// <summary>
		/// AppKit attaches the sheet to docWindow as a document-modal sheet; this stub only brings
		/// it to the front, and commands reach it first only while RunModalForWindow has it.
		/// </summary>
		public void BeginSheet (NSWindow sheet, NSWindow docWindow)
		{
			sheet.MakeKeyAndOrderFront (docWindow);
		}

		/// <summary>Runs a nested run loop, commands going to this window first, until StopModal.</summary>
		public nint RunModalForWindow (NSWindow window)
		{
			modal.Push (window);
			stopModal = false;
			RunLoop (() => stopModal);
			stopModal = false;
			modal.Pop ();
			// Always 0 here, where AppKit returns NSModalResponseStop, -1000, after StopModal.
			return 0;
		}

		public void StopModal ()
		{
			stopModal = true;
		}

		/// <summary>
		/// Does nothing here, whereas AppKit ends the sheet's modal session.
		/// </summary>
		public void EndSheet (NSWindow sheet)
		{
		}

		internal static void RunOnMainThread (Action action)
		{
			ManualResetEventSlim done = null;
			ExceptionDispatchInfo error = null;
			lock (gate) {
				if (running && Thread.CurrentThread != mainThread) {
					done = new ManualResetEventSlim ();
					work.Add (() => {
						try {
							action ();
						} catch (Exception ex) {
							error = ExceptionDispatchInfo.Capture (ex);
						} finally {
							done.Set ();
						}
					});
				}
			}
			if (done == null) {
				action ();
				return;
			}
			done.Wait ();
			error?.Throw ();
		}

		internal static void PostToMainThread (Action action)
		{
			lock (gate) {
				if (running) {
					work.Add (action);
					return;
				}
			}
			action ();
		}

		/// <summary>
		/// Unlike AppKit's run loop, this one handles no events, only posted or typed actions,
		/// blocking on Take until one comes, so stop is checked only after each action.
		/// </summary>
		static void RunLoop (Func<bool> stop)
		{
			while (!quit && !stop ())
				work.Take () ();
		}

		/// <summary>Posts one line at a time and waits for it to run; end of input quits.</summary>
		static void ReadCommands (TextReader input, BlockingCollection<Action> queue)
		{
			new Thread (() => {
				string line;
				while (!quit && (line = input.ReadLine ()) != null) {
					var command = line;
					using (var done = new ManualResetEventSlim ()) {
						queue.Add (() => {
							try {
								Command (command);
							} catch (Exception ex) {
								// As AppKit reports an exception raised by an action and goes on.
								Console.WriteLine ("error: " + (ex is TargetInvocationException ? ex.InnerException : ex).Message);
							} finally {
								done.Set ();
							}
						});
						done.Wait ();
					}
				}
				queue.Add (() => quit = true);
			}) { IsBackground = true }.Start ();
		}

		static void Command (string line)
		{
			var words = line.Trim ().Split (' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return;
			var argument = words.Length > 1 ? words [1] : null;
			var text = words.Length > 2 ? words [2] : string.Empty;
			switch (words [0]) {
			case "show":
				foreach (var window in Windows.Where (w => w.IsVisible)) {
					Console.WriteLine ("== {0}{1}", window.Title, modal.Contains (window) ? " (sheet)" : string.Empty);
					foreach (var view in window.Views)
						Console.WriteLine (view.Describe ());
				}
				break;
			case "type":
				var field = Control<NSTextField> (argument);
				if (field is NSComboBox combo)
					combo.Type (text);
				else
					field.StringValue = text;
				break;
			case "select":
				Control<NSComboBox> (argument).SelectItem (int.Parse (text));
				break;
			case "check":
				Control<NSButton> (argument).State = text == "on" ? NSCellStateValue.On : NSCellStateValue.Off;
				break;
			case "click":
				var button = Targets ().OfType<NSButton> ().FirstOrDefault (b => b.Selector == argument)
					?? throw new ArgumentException ("no button is wired to " + argument);
				var method = button.Target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.First (m => m.GetCustomAttribute<ActionAttribute> ()?.Selector == argument || m.GetCustomAttribute<ExportAttribute> ()?.Selector == argument);
				method.Invoke (button.Target, new object [] { button });
				break;
			case "wait":
				var end = DateTime.UtcNow.AddSeconds (double.Parse (argument ?? "1"));
				for (var left = end - DateTime.UtcNow; left > TimeSpan.Zero && !quit; left = end - DateTime.UtcNow) {
					if (work.TryTake (out var posted, left))
						posted ();
				}
				break;
			case "quit":
				quit = true;
				break;
			default:
				throw new ArgumentException ("unknown command " + words [0]);
			}
		}

		/// <summary>Controls of the visible windows, the modal window's first.</summary>
		static IEnumerable<NSView> Targets ()
		{
			return modal.Concat (Windows.Where (w => w.IsVisible)).Distinct ().SelectMany (w => w.Views);
		}

		static T Control<T> (string name) where T : NSView
		{
			return Targets ().OfType<T> ().FirstOrDefault (v => v.Name == name)
				?? throw new ArgumentException (string.Format ("no {0} named {1}", typeof (T).Name, name));
		}
	}
}
