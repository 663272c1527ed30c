using Foundation;

namespace PrintAgent2
{
	partial class LoginAlertController
	{
		[Outlet]
		AppKit.NSSecureTextField PasswordText { get; set; }

		[Outlet]
		AppKit.NSTextField ProfileNameText { get; set; }

		[Outlet]
		AppKit.NSTextField ProgressText { get; set; }

		[Outlet]
		AppKit.NSTextField SignInText { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (PasswordText != null) {
				PasswordText.Dispose ();
				PasswordText = null;
			}

			if (ProgressText != null) {
				ProgressText.Dispose ();
				ProgressText = null;
			}

			if (SignInText != null) {
				SignInText.Dispose ();
				SignInText = null;
			}

			if (ProfileNameText != null) {
				ProfileNameText.Dispose ();
				ProfileNameText = null;
			}
		}
	}
}
