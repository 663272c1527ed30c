/*
 * Entry point that initialises AppKit, then hands control to its main event loop.
 */
using AppKit;

namespace PrintAgent2
{
	static class MainClass
	{
		static void Main (string[] args)
		{
			NSApplication.Init ();
			NSApplication.Main (args);
		}
	}
}
