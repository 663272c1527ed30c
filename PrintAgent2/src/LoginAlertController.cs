using System;

using Foundation;
using AppKit;
using PrintAgent.Core;

namespace PrintAgent2
{
	[Register ("LoginAlertController")]
	public partial class LoginAlertController : NSWindowController
	{
		private NSApplication NSApp = NSApplication.SharedApplication;
		public LoginAlertController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		[Export ("initWithCoder:")]
		public LoginAlertController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		public LoginAlertController () : base ("LoginAlert")
		{
			Initialize ();
		}

		void Initialize ()
		{
		}

		public new LoginAlert Window {
			get { return (LoginAlert)base.Window; }
		}

		internal bool Cancelled { get; set; }

		/// <summary>
		/// Blocks in a modal loop until StopModal is called by Cancel or by a successful sign-in.
		/// </summary>
		public void show(NSDictionary o, MainWindowController sender)
		{
			var alert = this.Window;
			// Resets Cancelled for each show; LoginPassed is not reset and keeps an earlier true.
			this.Cancelled = false;

			// Reset
			this.ProgressText.StringValue = string.Empty;

			// Machine name as profile
			this.ProfileNameText.StringValue = Settings.MachineName;

			// Show as a modal sheet
			NSApp.BeginSheet (alert, sender.Window);
			// Returns only after StopModal; the sheet is ended and hidden after that.
			NSApp.RunModalForWindow (alert);
			NSApp.EndSheet (alert);
			alert.OrderOut (this);
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="PrintAgent2.LoginAlertController"/> login passed.
		/// </summary>
		/// <value><c>true</c> if login passed; otherwise, <c>false</c>.</value>
		public bool LoginPassed { get; set; }

		#region -----[ Action Controls ]-----

		[Action ("CanceButton:")]
		void CanceButton (NSObject sender)
		{
			// Ends the modal loop in show, which then ends the sheet and returns to the caller.
			NSApp.StopModal ();
			this.Cancelled = true;
		}

		[Action ("SignInButton:")]
		void SignInButton (NSObject sender)
		{
			// The proxy call runs on the main thread, so the window does not respond while it
			// validates.
			try
			{
				// Validate input and provide visual feedback
				this.ProgressText.StringValue = "Validating";

				// Validate
				var valid = Settings.Proxy.ValidateUser (this.SignInText.StringValue, this.PasswordText.StringValue);

				if (valid)
				{
					// Update settings and save
					Settings.UserName = this.SignInText.StringValue;
					// Password is stored in Settings along with the user name before saving.
					Settings.Password = this.PasswordText.StringValue;
					Settings.SaveChanges ();

					// We're done
					this.LoginPassed = true;

					// Close the window
					NSApp.StopModal ();
				}
				else
					this.ProgressText.StringValue = "Failed. Email/Password invalid";
			}
			catch (Exception ex)
			{
				// Report the exception
				this.ProgressText.StringValue = ex.Message;
				// The message is already shown in the sheet; the full exception also goes to the
				// trace log.
				TraceWriter.Write(ex);
			}
		}
		#endregion
	}
}
