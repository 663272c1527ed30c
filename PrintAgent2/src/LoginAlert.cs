/*
 * Login sheet window, created either from an existing native handle or from an archived interface
 * file, with both routes sharing one setup step.
 */
using System;

using Foundation;
using AppKit;

namespace PrintAgent2
{
	[Register ("LoginAlert")]
	public class LoginAlert : NSWindow
	{
		#region Constructors

		public LoginAlert (IntPtr handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public LoginAlert (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
		}
		#endregion
		
		private void ReleaseDesignerOutlets() {}
	}
}
