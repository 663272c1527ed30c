// Stand-in for Xamarin.Mac's Foundation namespace: only the members Print Agent 2 calls.
using System;

namespace Foundation
{
	/// <summary>Names a class for the nib loader (a xib's customClass).</summary>
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage (AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute (string selector) { Selector = selector; }
		public string Selector { get; }
	}

	/// <summary>A property the nib loader sets from a xib's outlet connection of the same name.</summary>
	[AttributeUsage (AttributeTargets.Property)]
	public sealed class OutletAttribute : Attribute
	{
	}

	/// <summary>A method a xib's action connection calls by its selector.</summary>
	[AttributeUsage (AttributeTargets.Method)]
	public sealed class ActionAttribute : Attribute
	{
		public ActionAttribute (string selector) { Selector = selector; }
		public string Selector { get; }
	}

	public class NSObject : IDisposable
	{
		public NSObject () { }
		public NSObject (IntPtr handle) { }
		public NSObject (NSCoder coder) { }

		public virtual void AwakeFromNib () { }

		public void Dispose () { }

		public static NSObject FromObject (object value)
		{
			return value == null ? null : value as NSObject ?? new NSString (value.ToString ());
		}

		/// <summary>Runs at once on the main thread; from another thread, posts to the run loop and waits.</summary>
		public void InvokeOnMainThread (Action action)
		{
			AppKit.NSApplication.RunOnMainThread (action);
		}

		/// <summary>Posts to the run loop and returns at once; runs at once when no run loop runs.</summary>
		public void BeginInvokeOnMainThread (Action action)
		{
			AppKit.NSApplication.PostToMainThread (action);
		}
	}

	public class NSString : NSObject
	{
		readonly string value;

		public NSString (string value) { this.value = value; }

		public override string ToString () { return value; }

		public static explicit operator NSString (string value) { return value == null ? null : new NSString (value); }

		public static explicit operator string (NSString value) { return value?.value; }
	}

	public class NSCoder : NSObject
	{
	}

	public class NSDictionary : NSObject
	{
	}
}
