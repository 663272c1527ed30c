// Stand-in for Xamarin.Mac's nib loading: reads `<name>.xib` (Interface Builder XML) beside the
// program, creates its objects, connects outlets and actions, then calls AwakeFromNib.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
	static class NibLoader
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static void Load (string nibName, NSObject owner)
		{
			var xib = XDocument.Load (Path.Combine (AppContext.BaseDirectory, nibName + ".xib"));
			var objects = new Dictionary<string, NSObject> { ["-2"] = owner, ["-3"] = NSApplication.SharedApplication };
			var created = new List<NSObject> ();
			NSWindow window = null;

			// Only these element kinds become objects, and every view joins the window read last;
			// a real nib builds each archived object and keeps the view hierarchy.
			foreach (var element in xib.Descendants ()) {
				var id = (string)element.Attribute ("id");
				NSObject item = null;
				switch (element.Name.LocalName) {
				case "customObject":
					if (!objects.ContainsKey (id) && id != "-1")
						item = Activator.CreateInstance (RegisteredType ((string)element.Attribute ("customClass")) ?? typeof (NSObject)) as NSObject;
					break;
				case "window":
					var type = RegisteredType ((string)element.Attribute ("customClass")) ?? typeof (NSWindow);
					window = (NSWindow)Activator.CreateInstance (type, Members, null, new object [] { IntPtr.Zero }, null);
					window.Title = (string)element.Attribute ("title");
					window.IsVisible = (string)element.Attribute ("visibleAtLaunch") != "NO";
					NSApplication.Windows.Add (window);
					item = window;
					break;
				case "textField":
					item = new NSTextField { StringValue = CellTitle (element) };
					break;
				case "secureTextField":
					item = new NSSecureTextField ();
					break;
				case "comboBox":
					item = new NSComboBox ();
					break;
				case "button":
					var cell = element.Element ("buttonCell");
					item = new NSButton {
						StringValue = (string)cell?.Attribute ("title"),
						IsCheckBox = (string)cell?.Attribute ("type") == "check",
						State = (string)cell?.Attribute ("state") == "on" ? NSCellStateValue.On : NSCellStateValue.Off,
					};
					break;
				case "tableView":
					var table = new NSTableView ();
					table.Columns.AddRange (element.Descendants ("tableColumn").Select (c => new NSTableColumn { Identifier = (string)c.Attribute ("identifier") }));
					item = table;
					break;
				}
				if (item == null)
					continue;
				objects [id] = item;
				created.Add (item);
				if (item is NSView view)
					window?.Views.Add (view);
			}

			foreach (var outlet in xib.Descendants ("outlet"))
				Connect (objects [Source (outlet)], (string)outlet.Attribute ("property"), objects [(string)outlet.Attribute ("destination")]);
			foreach (var action in xib.Descendants ("action")) {
				var button = (NSButton)objects [Source (action)];
				button.Selector = (string)action.Attribute ("selector");
				button.Target = objects [(string)action.Attribute ("target")];
			}

			foreach (var item in created)
				item.AwakeFromNib ();
			owner.AwakeFromNib ();
		}

		/// <summary>The class registered under a xib's customClass, in any loaded assembly.</summary>
		static Type RegisteredType (string name)
		{
			if (name == null)
				return null;
			return AppDomain.CurrentDomain.GetAssemblies ().SelectMany (Types)
				.FirstOrDefault (t => t.GetCustomAttribute<RegisterAttribute> (false)?.Name == name);
		}

		static IEnumerable<Type> Types (Assembly assembly)
		{
			try {
				return assembly.GetTypes ();
			} catch (ReflectionTypeLoadException ex) {
				return ex.Types.Where (t => t != null);
			}
		}

		static string CellTitle (XElement control)
		{
			return (string)control.Elements ().FirstOrDefault (e => e.Attribute ("key")?.Value == "cell")?.Attribute ("title");
		}

		/// <summary>The id of the object whose connections hold this connection.</summary>
		static string Source (XElement connection)
		{
			return (string)connection.Parent.Parent.Attribute ("id");
		}

		static void Connect (NSObject source, string property, NSObject destination)
		{
			if (source is NSWindowController controller && property == "window") {
				controller.Window = (NSWindow)destination;
				return;
			}
			if (source is NSApplication application && property == "delegate") {
				application.Delegate = (NSApplicationDelegate)destination;
				return;
			}
			var outlet = source.GetType ().GetProperty (property, Members)
				?? throw new InvalidOperationException (string.Format ("{0} has no outlet {1}", source.GetType ().Name, property));
			outlet.SetValue (source, destination);
			if (destination is NSView view)
				view.Name = property;
		}
	}
}
