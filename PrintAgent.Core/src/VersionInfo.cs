using System.Reflection;

namespace PrintAgent.Core
{
	/// <summary>
	/// The running application's version.
	/// </summary>
	public static class VersionInfo
	{
		public static string Version {
			get { return (Assembly.GetEntryAssembly () ?? typeof (VersionInfo).Assembly).GetName ().Version.ToString (); }
		}
	}
}
