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
		[DllImport("/System/Library/Frameworks/Foundation.framework/Foundation")]
		public extern static IntPtr NSHomeDirectory();

		BackgroundWorker bgwCheckUpdate = new BackgroundWorker();
		BackgroundWorker bgwCheckUpdateAuto = new BackgroundWorker();

		MainWindowController mainWindowController;

		BackgroundWorker bgw_updateCountInMain;

		public AppDelegate ()
		{
		}

		public override void DidFinishLaunching (NSNotification notification)
		{
			GlobalConstFile.postToLogentries(GlobalConstFile.token_log_flickr,"app launched");

			bgwCheckUpdate.DoWork += new DoWorkEventHandler(bgwCheckUpdate_DoWork);
			bgwCheckUpdateAuto.DoWork += new DoWorkEventHandler(bgwCheckUpdateAuto_DoWork);

			bgw_updateCountInMain = new System.ComponentModel.BackgroundWorker ();
			bgw_updateCountInMain.DoWork += new System.ComponentModel.DoWorkEventHandler (bgw_updateCountInMain_DoWork);
			bgw_updateCountInMain.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler (bgw_updateCountInMain_RunWorkerCompleted);

			NSMenuItem comesKnownItem_Top;
			comesKnownItem_Top = NSMenuItem.SeparatorItem;

			NSMenuItem comesKnownItem;
			comesKnownItem = new NSMenuItem(" ");
			NSMenuItem comesKnownItem1;
			comesKnownItem1 = new NSMenuItem(" ");

            NSMenuItem comesKnownItem2;
            comesKnownItem2 = new NSMenuItem(" ");
			NSMenu comesKnownMenu = new NSMenu ();

			NSMenuItem comesKnownItem11;

			comesKnownItem11 = new NSMenuItem ("Open Flickr Uploader");
			comesKnownItem11.Image = NSImage.ImageNamed("logomenu.png");
			comesKnownItem11.Image.Size = new CoreGraphics.CGSize(16f,16f);

			comesKnownItem11.Activated += HandleActivated2;

			comesKnownMenu.AddItem (comesKnownItem11);

			comesKnownMenu.AddItem (NSMenuItem.SeparatorItem);

			NSMenuItem comesKnownItem1X;

			comesKnownItem1X = new NSMenuItem ("About Us");
			comesKnownItem1X.Image = NSImage.ImageNamed("backupinfo.png");
			comesKnownItem1X.Image.Size = new CoreGraphics.CGSize(16f,16f);

			comesKnownItem1X.Activated += HandleActivated1;

			comesKnownMenu.AddItem (comesKnownItem1X);
			comesKnownMenu.AddItem (NSMenuItem.SeparatorItem);

			NSMenuItem comesKnownItem1X1;

			comesKnownItem1X1 = new NSMenuItem ("Check Update");
			comesKnownItem1X1.Image = NSImage.ImageNamed("updates.png");
			comesKnownItem1X1.Image.Size = new CoreGraphics.CGSize(16f,16f);


			comesKnownItem1X1.Activated += HandleActivated3;

			comesKnownMenu.AddItem (comesKnownItem1X1);
			
			comesKnownMenu.AddItem (NSMenuItem.SeparatorItem);


			NSMenuItem comesKnownItem12;

			comesKnownItem12 = new NSMenuItem ("Quit");
			comesKnownItem12.Image = NSImage.ImageNamed("task_exit.png");
			comesKnownItem12.Image.Size = new CoreGraphics.CGSize(16f,16f);


			comesKnownItem12.Activated += HandleActivated4;

			comesKnownMenu.AddItem (comesKnownItem12);

			NSStatusItem comesKnownStatusItem = NSStatusBar.SystemStatusBar.CreateStatusItem (30);
			comesKnownStatusItem.Menu = comesKnownMenu;
			comesKnownStatusItem.Image = NSImage.ImageNamed("logomenu.png");
			comesKnownStatusItem.HighlightMode = true;

			var pathToDatabase = Path.Combine (ContainerDirectory, "flickrUploader.sqlite");
			var pathToDatabaseForRead = Path.Combine (NSBundle.MainBundle.ResourcePath,"flickrUploader.sqlite");
			string connectionStringForInsert = "URI=file:" + pathToDatabase;

			GlobalConstFile.conForInsert = new Mono.Data.Sqlite.SqliteConnection (connectionStringForInsert);
			var dataFileContents = System.IO.File.ReadAllBytes (pathToDatabaseForRead);
			FileInfo fileInfo = new FileInfo (pathToDatabase);

			System.Console.WriteLine (fileInfo.FullName);

			if (!File.Exists (pathToDatabase)) {
				File.WriteAllBytes (pathToDatabase, dataFileContents);
			}
			if(!bgwCheckUpdateAuto.IsBusy)
			{
				bgwCheckUpdateAuto.RunWorkerAsync();
			}

			mainWindowController = new MainWindowController (comesKnownMenu,comesKnownStatusItem);
			mainWindowController.Window.MakeKeyAndOrderFront (this);
		}

		void HandleActivated1 (object sender, System.EventArgs e)
		{
			AboutUSController aboutController = new AboutUSController();
			aboutController.ShowWindow(this);
		}

		void HandleActivated3 (object sender, System.EventArgs e)
		{
			if(!bgwCheckUpdate.IsBusy)
			{
				bgwCheckUpdate.RunWorkerAsync();
			}
		}

		void HandleActivated4 (object sender, System.EventArgs e)
		{
			try
			{
				bool res = false;
				this.InvokeOnMainThread (() => {

					var d = new NSAlert();
					d.AddButton("OK");
					d.AddButton("Cancel");
					d.MessageText = "Do you want to Exit Flickr Uploader ?";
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
					NSWorkspace.SharedWorkspace.OpenFile (Path.GetTempPath () +  "FlickrUploader.pkg");
					NSApplication.SharedApplication.Terminate (this);
				});


			}
			catch (Exception ex)
			{
				
			}

		}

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

		void bgwCheckUpdateAuto_DoWork (object sender, DoWorkEventArgs e)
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
			}
			catch (Exception ex)
			{
			}
		}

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

		void HandleActivated2 (object sender, System.EventArgs e)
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
