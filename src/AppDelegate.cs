/*
 * Runs the app from the menu bar. At launch it logs the start and builds a status-bar menu whose
 * items open the main window, show About, check for updates and quit. It then copies the bundled
 * SQLite database into the container when no copy is there yet, starts a silent update check and
 * shows the main window. Both update checks read the newest version text, compare it with the
 * app's version and build as integers and, if the user agrees, download an installer package; the
 * download's completion handler opens that package and terminates the app. Network work runs on
 * background workers, and every dialog goes through InvokeOnMainThread, which waits for its block,
 * so a flag set inside it can be read right after.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data.SqlClient;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using ObjCRuntime;
using Foundation;
using AppKit;
using Microsoft.Win32;

namespace FlickrUploader
{
	[Register ("AppDelegate")]
	public partial class AppDelegate : NSApplicationDelegate
	{
		/// <summary>
		/// Binds Foundation's NSHomeDirectory, which returns a pointer to an NSString holding the
		/// user's home path.
		/// </summary>
		[DllImport("/System/Library/Frameworks/Foundation.framework/Foundation")]
		public extern static IntPtr NSHomeDirectory();

		/// <summary>
		/// Worker for the menu's Check Update item; CheckUpdate starts it with no argument, so it
		/// also reports an up-to-date or failed check.
		/// </summary>
		BackgroundWorker bgwCheckUpdate = new BackgroundWorker();
		/// <summary>
		/// Worker for the check started once in DidFinishLaunching; it shows dialogs only when a
		/// newer version is found.
		/// </summary>
		BackgroundWorker bgwCheckUpdateAuto = new BackgroundWorker();

		/// <summary>
		/// Created at the end of DidFinishLaunching; showMainWindow reuses this single instance.
		/// </summary>
		MainWindowController mainWindowController;

		/// <summary>
		/// Refreshes counts through GlobalConstFile after the quit dialog is answered.
		/// </summary>
		BackgroundWorker bgw_updateCountInMain;

		public AppDelegate ()
		{
		}

		/// <summary>
		/// Workers get their handlers before any RunWorkerAsync call, and the menu and status item
		/// exist before MainWindowController receives them.
		/// </summary>
		public override void DidFinishLaunching (NSNotification notification)
		{
			GlobalConstFile.postToLogentries(GlobalConstFile.token_log_flickr,"app launched");

			bgwCheckUpdate.DoWork += new DoWorkEventHandler(bgwCheckUpdate_DoWork);
			bgwCheckUpdateAuto.DoWork += new DoWorkEventHandler(bgwCheckUpdateAuto_DoWork);

			bgw_updateCountInMain = new System.ComponentModel.BackgroundWorker ();
			bgw_updateCountInMain.DoWork += new System.ComponentModel.DoWorkEventHandler (bgw_updateCountInMain_DoWork);
			bgw_updateCountInMain.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler (bgw_updateCountInMain_RunWorkerCompleted);

			// Each item gets a 16 by 16 image and an Activated handler, with separators between
			// items.
			NSMenu statusMenu = new NSMenu ();

			NSMenuItem openItem;

			openItem = new NSMenuItem ("Open Flickr Uploader");
			openItem.Image = NSImage.ImageNamed("logomenu.png");
			openItem.Image.Size = new CoreGraphics.CGSize(16f,16f);

			openItem.Activated += showMainWindow;

			statusMenu.AddItem (openItem);

			statusMenu.AddItem (NSMenuItem.SeparatorItem);

			NSMenuItem aboutUsItem;

			aboutUsItem = new NSMenuItem ("About Us");
			aboutUsItem.Image = NSImage.ImageNamed("backupinfo.png");
			aboutUsItem.Image.Size = new CoreGraphics.CGSize(16f,16f);

			aboutUsItem.Activated += AboutUs;

			statusMenu.AddItem (aboutUsItem);
			statusMenu.AddItem (NSMenuItem.SeparatorItem);

			NSMenuItem checkUpdateItem;

			checkUpdateItem = new NSMenuItem ("Check Update");
			checkUpdateItem.Image = NSImage.ImageNamed("updates.png");
			checkUpdateItem.Image.Size = new CoreGraphics.CGSize(16f,16f);


			checkUpdateItem.Activated += CheckUpdate;

			statusMenu.AddItem (checkUpdateItem);
			
			statusMenu.AddItem (NSMenuItem.SeparatorItem);


			NSMenuItem quitItem;

			quitItem = new NSMenuItem ("Quit");
			quitItem.Image = NSImage.ImageNamed("task_exit.png");
			quitItem.Image.Size = new CoreGraphics.CGSize(16f,16f);


			quitItem.Activated += shutDownApplication;

			statusMenu.AddItem (quitItem);

			// The status item is 30 points wide, and the menu opens from its icon.
			NSStatusItem statusItem = NSStatusBar.SystemStatusBar.CreateStatusItem (30);
			statusItem.Menu = statusMenu;
			statusItem.Image = NSImage.ImageNamed("logomenu.png");
			statusItem.HighlightMode = true;

			// The writable database lives in ContainerDirectory; the bundle copy is only read, as
			// the seed for a first copy.
			var pathToDatabase = Path.Combine (ContainerDirectory, "flickrUploader.sqlite");
			var pathToDatabaseForRead = Path.Combine (NSBundle.MainBundle.ResourcePath,"flickrUploader.sqlite");
			// Mono.Data.Sqlite connection-string format; the connection is only created here and
			// stored for other code.
			string connectionStringForInsert = "URI=file:" + pathToDatabase;

			GlobalConstFile.conForInsert = new Mono.Data.Sqlite.SqliteConnection (connectionStringForInsert);
			// The bundled file is read on every launch, even when the copy already exists, so a
			// missing bundle file throws here before the menu's window is shown.
			var dataFileContents = System.IO.File.ReadAllBytes (pathToDatabaseForRead);
			FileInfo fileInfo = new FileInfo (pathToDatabase);

			System.Console.WriteLine (fileInfo.FullName);

			// Copying only when absent keeps a database that earlier runs have already changed.
			if (!File.Exists (pathToDatabase)) {
				File.WriteAllBytes (pathToDatabase, dataFileContents);
			}
			// RunWorkerAsync throws if the worker is busy, hence the IsBusy check.
			if(!bgwCheckUpdateAuto.IsBusy)
			{
				bgwCheckUpdateAuto.RunWorkerAsync();
			}

			// The main window receives the menu and status item built above.
			mainWindowController = new MainWindowController (statusMenu,statusItem);
			mainWindowController.Window.MakeKeyAndOrderFront (this);
		}

		/// <summary>
		/// Each choice of the item creates a new controller and window.
		/// </summary>
		void AboutUs (object sender, System.EventArgs e)
		{
			AboutUSController aboutController = new AboutUSController();
			aboutController.ShowWindow(this);
		}

		/// <summary>
		/// A click while a check is still running is ignored rather than letting RunWorkerAsync
		/// throw.
		/// </summary>
		void CheckUpdate (object sender, System.EventArgs e)
		{
			if(!bgwCheckUpdate.IsBusy)
			{
				bgwCheckUpdate.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Asks for confirmation on the main thread; OK ends the app, Cancel leaves it running.
		/// </summary>
		void shutDownApplication (object sender, System.EventArgs e)
		{
			try
			{
				bool res = false;
				this.InvokeOnMainThread (() => {

					var d = new NSAlert();
					d.AddButton("OK");
					d.AddButton("Cancel");
					d.MessageText = "Do you want to Exit Flickr Uploader ?";
					// AppKit returns 1000 for the first button added (OK) and 1001 for the second
					// (Cancel).
					var response = (int)d.RunModal ();

					System.Console.WriteLine (response);

					if (response == 1000)
					{
						System.Console.WriteLine ("YES");
						res = true;
					}
					else
					{
						System.Console.WriteLine ("No");
						res = false;
					}


					// The count refresh starts whichever button was chosen, before any
					// termination.
					if (!bgw_updateCountInMain.IsBusy)
					{
						bgw_updateCountInMain.RunWorkerAsync();
					}

					if (res)
					{
						NSApplication.SharedApplication.Terminate (this);
					}


				});
			}
			catch (Exception ex)
			{
				System.Console.WriteLine (ex.ToString ());
			}
		}

		/// <summary>
		/// Runs off the main thread; any exception from the count call is swallowed.
		/// </summary>
		void bgw_updateCountInMain_DoWork (object sender, DoWorkEventArgs e)
		{
			
			try
			{
				GlobalConstFile.getFlickrSmugmugOrganizerCount();
			}
			catch (Exception ex)
			{
				
			}
		}

		void bgw_updateCountInMain_RunWorkerCompleted (object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{

		}

		/// <summary>
		/// Raised by WebClient when the package download ends; an error or cancellation shows an
		/// alert and nothing is installed.
		/// </summary>
		void client_DownloadFileCompleted (object sender, AsyncCompletedEventArgs e)
		{
			try
			{
				// A failed or cancelled download is not installed.
				if (e.Error != null || e.Cancelled)
				{
					this.InvokeOnMainThread (() => {
						NSAlert.WithMessage("Sorry, Flickr Uploader could not be updated. Please contact us at team@uploadhost.example for help.", "OK", string.Empty, string.Empty, string.Empty).RunModal();
					});
					return;
				}
				this.InvokeOnMainThread (() => {
					
					var d = NSAlert.WithMessage("Flickr Uploader latest Update download complete. Click 'OK' to install the update", "OK", string.Empty, string.Empty, string.Empty);
					d.RunModal ();
					// This is the path the download wrote to; after the alert's OK, the package is
					// opened with its default handler and the app quits.
					NSWorkspace.SharedWorkspace.OpenFile (Path.GetTempPath () +  "FlickrUploader.pkg");
					NSApplication.SharedApplication.Terminate (this);
				});


			}
			catch (Exception ex)
			{
				
			}

		}

		/// <summary>
		/// Only logs the percentage to the console; nothing on screen changes.
		/// </summary>
		private void DownloadProgressCallback (object sender, DownloadProgressChangedEventArgs e)
		{
			try
			{ 		
				System.Console.WriteLine ("Download Percentage" + e.ProgressPercentage);
			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// Same steps as bgwCheckUpdate_DoWork, but with no dialog when the app is up to date, and
		/// any failure is swallowed.
		/// </summary>
		void bgwCheckUpdateAuto_DoWork (object sender, DoWorkEventArgs e)
		{
			try
			{
				// The remote text file holds the newest version, read as ASCII.
				HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create("https://www.uploadhost.example/setupfiles/FlickrUploader/update/mac/FlickrUploader_new_version.txt");
				HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
				StreamReader httpSreamReader = new StreamReader(httpResponse.GetResponseStream(), System.Text.Encoding.ASCII);
				string verson = httpSreamReader.ReadToEnd();
				string updateVersionAct = verson;
				verson = verson.Replace(".", string.Empty);
				httpSreamReader.Close();

				string currentVersion = GlobalConstFile.currentAppVersion;
				string currentVersionAct = currentVersion;
				currentVersion = currentVersion.Replace(".", string.Empty);
				currentVersion = currentVersion + GlobalConstFile.currentBuildVersion;
				System.Diagnostics.Debug.WriteLine(verson);
				// Dots are removed and the build is appended, so both sides become digit strings:
				// remote "1.3.0" gives 130, while app version "1.2" with build "4" gives 124, and
				// 130 > 124 shows the prompt. Text that is not a number makes Convert.ToInt32
				// throw into the outer catch.
				if (Convert.ToInt32(verson) > Convert.ToInt32(currentVersion))
				{
					System.Diagnostics.Debug.WriteLine(currentVersion);
					int response;
					bool res = false;
					// InvokeOnMainThread blocks until the dialog closes, so res is final when it
					// is tested below.
					this.InvokeOnMainThread (() => {


						var d = new NSAlert();
						d.AddButton("YES");
						d.AddButton("NO");
						d.MessageText = "A new version of Flickr Uploader (" + updateVersionAct + ") is available. It may take around 10 mins for update to get downloaded on your machine. After Installing, you will need to Exit and Start Flickr Uploader again. Would you like to proceed with the update?";
						response = (int)d.RunModal ();
						// 0 means the first button, YES.
						int rs = response - 1000;
						System.Diagnostics.Debug.WriteLine(response);

						if (rs == 0)
						{
							res = true;
						}
					});
					if (res == true)
					{
						try
						{


							// The alert is modal and the call waits, so the download starts only
							// after the user clicks OK.
							this.InvokeOnMainThread (() => {
								NSAlert.WithMessage("Flickr Uploader latest Update downloading,please wait....", "OK", string.Empty, string.Empty, string.Empty).RunModal();
							});



							// DownloadFileAsync returns at once; this client's events call
							// DownloadProgressCallback and client_DownloadFileCompleted later.
							WebClient client = new WebClient();
							client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);
							client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressCallback);
							// Temp path plus file name, the same path client_DownloadFileCompleted
							// opens.
							client.DownloadFileAsync(new System.Uri("https://www.uploadhost.example/setupfiles/FlickrUploader/update/mac/FlickrUploader.pkg"), Path.GetTempPath() + "FlickrUploader.pkg");
						}
						catch (Exception ex)
						{
							this.InvokeOnMainThread (() => {
								NSAlert.WithMessage("Sorry, Flickr Uploader could not be updated. Please contact us at team@uploadhost.example for help.", "OK", string.Empty, string.Empty, string.Empty).RunModal();
							});
						}

					}
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Check started from the menu; e.Argument is null because CheckUpdate passes none, which
		/// turns on the up-to-date and failure alerts.
		/// </summary>
		void bgwCheckUpdate_DoWork (object sender, DoWorkEventArgs e)
		{
			try
			{
				HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create("https://www.uploadhost.example/setupfiles/FlickrUploader/update/mac/FlickrUploader_new_version.txt");
				HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
				StreamReader httpSreamReader = new StreamReader(httpResponse.GetResponseStream(), System.Text.Encoding.ASCII);
				string verson = httpSreamReader.ReadToEnd();
				string updateVersionAct = verson;
				verson = verson.Replace(".", string.Empty);
				httpSreamReader.Close();

				string currentVersion = GlobalConstFile.currentAppVersion;
				string currentVersionAct = currentVersion;
				currentVersion = currentVersion.Replace(".", string.Empty);
				currentVersion = currentVersion + GlobalConstFile.currentBuildVersion;
				System.Diagnostics.Debug.WriteLine(verson);
				if (Convert.ToInt32(verson) > Convert.ToInt32(currentVersion))
				{
					System.Diagnostics.Debug.WriteLine(currentVersion);
					int response;
					bool res = false;
					this.InvokeOnMainThread (() => {


						var d = new NSAlert();
						d.AddButton("YES");
						d.AddButton("NO");
						d.MessageText = "A new version of Flickr Uploader (" + updateVersionAct + ") is available. It may take around 10 mins for update to get downloaded on your machine. After Installing, you will need to Exit and Start Flickr Uploader again. Would you like to proceed with the update?";
						response = (int)d.RunModal ();
						int rs = response - 1000;
						System.Diagnostics.Debug.WriteLine(response);

						if (rs == 0)
						{
							res = true;
						}
					});
					if (res == true)
					{
						try
						{


							this.InvokeOnMainThread (() => {
								NSAlert.WithMessage("Flickr Uploader latest Update downloading,please wait....", "OK", string.Empty, string.Empty, string.Empty).RunModal();
							});



							WebClient client = new WebClient();
							client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);
							client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressCallback);
							client.DownloadFileAsync(new System.Uri("https://www.uploadhost.example/setupfiles/FlickrUploader/update/mac/FlickrUploader.pkg"), Path.GetTempPath() + "FlickrUploader.pkg");
						}
						catch (Exception ex)
						{
							this.InvokeOnMainThread (() => {
								NSAlert.WithMessage("Sorry, Flickr Uploader could not be updated. Please contact us at team@uploadhost.example for help.", "OK", string.Empty, string.Empty, string.Empty).RunModal();
							});
						}

					}
				}
				else
				{
					// Only a check started without an argument says the app is current.
					if(e.Argument == null)
					{
						this.InvokeOnMainThread(() =>{
							NSAlert.WithMessage("You are running latest version of Flickr Uploader", "OK", string.Empty, string.Empty, string.Empty).RunModal();
						});
					}

				}
			}
			catch (Exception ex)
			{
				// A check that the user asked for reports its failure too.
				if(e.Argument == null)
				{
					this.InvokeOnMainThread(() =>{
						NSAlert.WithMessage("Flickr Uploader could not check for updates. Please check your internet connection and try again.", "OK", string.Empty, string.Empty, string.Empty).RunModal();
					});
				}
			}
		}

		/// <summary>
		/// Reopens the window built at launch; exceptions are written to the console.
		/// </summary>
		void showMainWindow (object sender, System.EventArgs e)
		{
			try
			{
				mainWindowController.ShowWindow(this);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}

		}
			
		public override void WillTerminate (NSNotification notification)
		{
		}
	}
}
