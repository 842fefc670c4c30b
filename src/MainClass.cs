using System;

namespace FlickrUploader
{
	static class MainClass
	{
		static void Main (string[] args)
		{
			try
			{
				// Init must precede Main.
				AppKit.NSApplication.Init ();
				// Blocks running the event loop until the application terminates.
				AppKit.NSApplication.Main (args);  
			}
			catch (Exception e)
			{
				// The failure is told and ends the process with an error.
				Console.WriteLine (e);
				throw;
			}
		}
	}
}
