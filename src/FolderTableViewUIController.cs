/*
 * Runs one watched folder's upload row. A scan worker lists the folder's own photo and video files
 * and passes their counts, as a "photos,videos" string, to an upload worker. The upload worker
 * takes files one at a time, skips any the database already records for the user, and uploads the
 * rest to Flickr under an album named after the folder. The manual reset event _busy gates that
 * loop, so pause and resume from the button take effect between files. The isPaused column in
 * folderAndAccountInfo decides whether a pass starts at all. When a pass ends uncancelled with
 * photos still missing, the completion handler starts a fresh scan, so passes repeat until the
 * uploaded photo count matches the scanned total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using System.Threading;
using System.ComponentModel;
using System.Timers;
using Foundation;
using System.Data;
using System.IO;

namespace FlickrUploader
{
	/// <summary>
	/// Registered with the Objective-C runtime under this name so the XIB can create it; the folder
	/// constructor ties each instance to one folder name and path.
	/// </summary>
	[Register ("FolderTableViewUIController")]
	public class FolderTableViewUIController : NSViewController
	{
		/// <summary>
		/// Rebuilt on each scan with every matched path, then stored in dictAlbumAndFilePath_Loc
		/// under the folder's name.
		/// </summary>
		List<string> listOfFilesToUpload;
		/// <summary>
		/// Read only by getFilesToUpload, under the static _object lock.
		/// </summary>
		Queue<string> numbersOfFilesToUpload;
		/// <summary>
		/// Static, so one lock object is shared by every instance of this controller, not one per
		/// folder.
		/// </summary>
		private static readonly object _object = new object();
		/// <summary>
		/// The folder name and path may hold %20 for spaces; many queries, and the scan, replace it
		/// with a space first.
		/// </summary>
		private string addedFolderName = string.Empty,fullFolderPathToShow = string.Empty,selectedFolderName_= string.Empty;
		FolderTableViewUIController fObj=null;
		/// <summary>
		/// Photo and video totals from the last scan, joined as "photos,videos" to form the upload
		/// worker's argument.
		/// </summary>
		int photoFileCountToPass=0,videoFileCountToPass=0;
		MainWindowController mainFrm;
		/// <summary>
		/// Maps the scanned folder's name to the list of paths matched in it.
		/// </summary>
		Dictionary<string, List<string>> dictAlbumAndFilePath_Loc = new Dictionary<string, List<string>>();
		/// <summary>
		/// The scan starts the upload worker, and the upload worker's completion may restart the
		/// scan; the log and count workers run on the side.
		/// </summary>
		BackgroundWorker bgw_getFilesFromFolder,bgw_UploadToFlickrEachFolder,bgw_putIntoLogEntries,bgw_getAllCountAndUpdate;
		/// <summary>
		/// newisPaused is the pause state given at creation and applied to the button in
		/// AwakeFromNib; isNewFolder is only stored.
		/// </summary>
		bool newisPaused = false,isNewFolder=false;
		/// <summary>
		/// Gate for the upload loop: set means run, reset means pause. It starts reset, so
		/// StartWorker must set it before the scan hands off, or the loop's first WaitOne would
		/// block.
		/// </summary>
		readonly ManualResetEvent _busy = new ManualResetEvent(false);
		/// <summary>
		/// Cycles the determinate bar: each refresh adds 10, and a value already at or above 100 is
		/// first reset to 0, so 90 goes to 100 and the next refresh shows 10.
		/// </summary>
		double progressValue = 0.0;
		/// <summary>
		/// The _full totals come from the scan argument; the uploaded counts come from the database
		/// and decide whether the bar advances or is filled and hidden.
		/// </summary>
		int photoCount_full,videoCount_full, uploadedPhCount = 0, uploadedVdCount = 0;
		private readonly object _objectFolAlbumLoad = new object();
		/// <summary>
		/// Working stack for one upload pass, filled from collection_of_files and drained from its
		/// end by getFileToUpload.
		/// </summary>
		public List<filesToUpload> liFilesPhotoTemp = new List<filesToUpload>();
		/// <summary>
		/// Result of the last scan: one entry per matched file, carrying the containing folder's
		/// name as the album name.
		/// </summary>
		List<filesToUpload> collection_of_files = new List<filesToUpload>();

		[Outlet]
		NSButton img_PausePlay { get; set; }

		[Outlet]
		NSTextField photoVideoAlbumCount { get; set; }

		[Outlet]
		NSProgressIndicator progressBarP { get; set; }

		[Outlet]
		NSTextField test { get; set; }

		// Called when created from unmanaged code
		public FolderTableViewUIController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public FolderTableViewUIController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		// Call to load from the XIB/NIB file
		public FolderTableViewUIController (string FolderName, MainWindowController MainLoc, string fullPath,bool isPaused,bool IsNewFolder) : base ("FolderTableViewUI", NSBundle.MainBundle)
		{
			// Wires each worker's handlers and then starts the scan; the scan's DoWork starts the
			// upload worker in turn, so creating the controller begins a whole pass.
			try {
				Initialize ();
				mainFrm = MainLoc;
				isNewFolder = IsNewFolder;
				addedFolderName = FolderName;
				newisPaused = isPaused;
				progressBarP = new NSProgressIndicator{ 
					DoubleValue = 0.0, 
					Indeterminate = false,
				};
				test = new NSTextField ();
				test.StringValue = FolderName;
				selectedFolderName_ = FolderName;
				fullFolderPathToShow = fullPath;
				bgw_getFilesFromFolder = new BackgroundWorker ();
				bgw_getFilesFromFolder.DoWork += new DoWorkEventHandler (bgw_getFilesFromFolder_DoWork);
				bgw_getFilesFromFolder.RunWorkerCompleted += new RunWorkerCompletedEventHandler (bgw_getFilesFromFolder_RunWorkerCompleted);
				bgw_UploadToFlickrEachFolder = new BackgroundWorker ();
				bgw_UploadToFlickrEachFolder.DoWork += new DoWorkEventHandler (bgw_UploadToFlickrEachFolder_DoWork);
				bgw_UploadToFlickrEachFolder.RunWorkerCompleted += new RunWorkerCompletedEventHandler (bgw_UploadToFlickrEachFolder_RunWorkerCompleted);
				// Only the upload worker accepts CancelAsync; deleteFolderButton relies on this to
				// end a paused pass.
				bgw_UploadToFlickrEachFolder.WorkerSupportsCancellation = true;
				bgw_putIntoLogEntries = new BackgroundWorker ();
				bgw_putIntoLogEntries.DoWork += new DoWorkEventHandler (bgw_putIntoLogEntries_DoWork);
				bgw_putIntoLogEntries.RunWorkerCompleted += new RunWorkerCompletedEventHandler (bgw_putIntoLogEntries_RunWorkerCompleted);

				bgw_getAllCountAndUpdate = new BackgroundWorker ();
				bgw_getAllCountAndUpdate.DoWork += new DoWorkEventHandler (bgw_getAllCountAndUpdate_DoWork);
				bgw_getAllCountAndUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler (bgw_getAllCountAndUpdate_RunWorkerCompleted);

				if (!bgw_getFilesFromFolder.IsBusy) {
					bgw_getFilesFromFolder.RunWorkerAsync ();
				}

			} catch (Exception e) {
				// A setup failure is only written to the console, and the controller is still
				// returned.
				Console.WriteLine (e);
			}
		}

		public  FolderTableViewUIController() : base ("FolderTableViewUI", NSBundle.MainBundle)
		{
			Initialize ();
		}

		/// <summary>
		/// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. Kid's
		/// Party becomes Kid''s Party; null is passed back as null.
		/// </summary>
		private static string escapeSql(string value){
			return value == null ? value : value.Replace ("'", "''");
		}

		/// <summary>
		/// Sends the argument's text with the Flickr log token; any failure, including a null
		/// argument, is swallowed so logging never ends the worker with an error.
		/// </summary>
		void bgw_putIntoLogEntries_DoWork (object sender, DoWorkEventArgs e)
		{
			try
			{
				string message = e.Argument.ToString();
				GlobalConstFile.postToLogentries(GlobalConstFile.token_log_flickr,message);
			}catch(Exception err)
			{

			}
		}

		void bgw_putIntoLogEntries_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e)
		{

		}
		/// <summary>
		/// Restarts the scan after an upload pass only when the pass was not cancelled, the
		/// uploaded photo count still differs from the scanned total, the folder is not paused in
		/// the database, and GlobalConstFile.informedUser is false. Only photos are compared, so a
		/// pass that finished its photos with videos left does not restart. If
		/// performQuotaFunc("upload") returns true, nothing restarts. The bar turns indeterminate
		/// while the rescan runs.
		/// </summary>
		void bgw_UploadToFlickrEachFolder_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e)
		{
			if (!e.Cancelled && uploadedPhCount != photoCount_full && !checkFolderIsPused (selectedFolderName_.Replace ("%20", " "), fullFolderPathToShow.Replace ("%20", " ")) && GlobalConstFile.informedUser==false) {


				if (mainFrm.performQuotaFunc ("upload")) {
					return;
				}
				this.InvokeOnMainThread (delegate {
					progressBarP.Indeterminate = true;
				});
				if (!bgw_getFilesFromFolder.IsBusy) {
					bgw_getFilesFromFolder.RunWorkerAsync ();
				}
			}
		}

		/// <summary>
		/// Fills GlobalConstFile.dictAlbum_Flickr with album title to photoset id, on the main
		/// thread under _objectFolAlbumLoad. A title already present makes Add throw; that item is
		/// skipped, so the first id stored for a title stays.
		/// </summary>
		private void loadFlickrAlbum(){
			try {
				InvokeOnMainThread (() => {
					lock (_objectFolAlbumLoad) {
						var response = GlobalConstFile.myFlickr.PhotosetsGetList ();

						foreach (var item in response) {
							try {
								GlobalConstFile.dictAlbum_Flickr.Add (item.Title, item.PhotosetId);
							} catch (Exception ee) {
							}
						}
					}
				});
			} catch (Exception ex) {
			}
		}

		/// <summary>
		/// Counts this folder's uploaded photos that have both a photo id and a photoset id. The
		/// folder name has %20 replaced and its quotes escaped first; a failing query gives 0.
		/// </summary>
		private int getUploadedPhCount(){
			try{                
				string strSQLCommand = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + escapeSql (selectedFolderName_.Replace ("%20", " "))+"'";
				object count=mineraSqliteHelper.scalarQuery(strSQLCommand);

                return Convert.ToInt32(count.ToString());
            }
            catch (Exception ex)
            {
                return 0;
            }
		}

		/// <summary>
		/// Video counterpart of getUploadedPhCount, with the same filters and the same 0 on error.
		/// </summary>
		private int getUploadedVdCount(){
			try{
				string strSQLCommand = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + escapeSql (selectedFolderName_.Replace ("%20", " "))+"'";
				object count=mineraSqliteHelper.scalarQuery(strSQLCommand);

				return Convert.ToInt32(count.ToString());
			}
			catch (Exception ex)
			{
				return 0;
			}
		}
		/// <summary>
		/// Pops the last entry under a lock on this, so files are taken in reverse of the order
		/// they were added; returns null when the stack is empty.
		/// </summary>
		private filesToUpload getFileToUpload(){
			lock (this) {
				filesToUpload file = null;
				Console.WriteLine ("file count above >> " + liFilesPhotoTemp.Count);
				if (liFilesPhotoTemp.Count > 0) {

					file = liFilesPhotoTemp [liFilesPhotoTemp.Count - 1];
					liFilesPhotoTemp.RemoveAt (liFilesPhotoTemp.Count-1);
				}
				Console.WriteLine ("file count below >> " + liFilesPhotoTemp.Count);
				return file;
			}
		}
		/// <summary>
		/// Runs the global count refresh off the main thread and drops any failure. Upload code
		/// starts it only when it is not already busy, so overlapping requests fold into one run.
		/// </summary>
		void bgw_getAllCountAndUpdate_DoWork (object sender, DoWorkEventArgs e)
		{
			try{
				GlobalConstFile.getFlickrSmugmugOrganizerCount ();
			}catch{
			}
		}
		void bgw_getAllCountAndUpdate_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e)
		{
		}
		/// <summary>
		/// Runs one upload pass. The argument, when present, is "photos,videos", e.g. "12,3" sets
		/// photoCount_full to 12 and videoCount_full to 3; without it the previous totals stay. The
		/// pass shows counts already in the database, reloads the album list, and copies the scan
		/// into liFilesPhotoTemp. Unless the folder is paused in the database, it then uploads
		/// files one at a time until the stack is empty, the quota check stops it, or a cancel
		/// arrives. An exception outside the opening count block ends the pass and is only printed.
		/// </summary>
		void bgw_UploadToFlickrEachFolder_DoWork (object sender, DoWorkEventArgs e)
		{
			try {
				if (e.Argument != null) {
				string values = e.Argument.ToString ();
				string photoValue = values.Split (new char[] { ',' })[0];
				string videoValue = values.Split (new char[] { ',' })[1];

					photoCount_full = Convert.ToInt32 (photoValue);
					videoCount_full = Convert.ToInt32 (videoValue);
				}
					try {
						// Any uploaded row for this folder triggers the display refresh;
						// Convert.ToInt32 gives 0 for a null result, so an empty table skips it.
						var queryUploadedCount = "select count(filePath) from uploadStatus where uploaded='1' and uploadedInFolder='" + selectedFolderName_.Replace("'","''")+"'";
						var objUploadedCount=mineraSqliteHelper.scalarQuery(queryUploadedCount);
						if(Convert.ToInt32(objUploadedCount)>0){
							var queryUploadPhotoCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + escapeSql (selectedFolderName_)+"'";
							var objPhotoCount=mineraSqliteHelper.scalarQuery(queryUploadPhotoCount);

							var queryUploadVideoCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + escapeSql (selectedFolderName_)+"'";
							var objVideoCount=mineraSqliteHelper.scalarQuery(queryUploadVideoCount);
							// Each callback rebuilds the whole label, so the photo callback may
							// show the older video count until the video callback runs just after
							// it.
							if(objPhotoCount!=null){
								InvokeOnMainThread (delegate {
									int photCount=Convert.ToInt32(objPhotoCount);
									uploadedPhCount=photCount;
									photoVideoAlbumCount.StringValue=uploadedPhCount+"/"+photoCount_full+" photos & "+uploadedVdCount+"/"+videoCount_full+" videos uploaded";

									// While either total exceeds its uploaded count, the bar
									// advances. Once neither does and at least one equals its
									// count, the bar is filled and hidden. If both uploaded counts
									// exceed their totals, neither branch runs and the bar stays
									// as it was.
									if(photoCount_full>uploadedPhCount || videoCount_full>uploadedVdCount){
										if (progressValue >=100f)
										{
											progressValue = 0;
										}
										progressValue += 10f;
										progressBarP.DoubleValue=progressValue;           
										progressBarP.Hidden=false;
									}else if(photoCount_full==uploadedPhCount || videoCount_full==uploadedVdCount){
										progressBarP.DoubleValue=100f;
										progressBarP.Indeterminate=false;
										progressBarP.Hidden=true;
									}
								});
							}
							if(objVideoCount!=null){
								InvokeOnMainThread (delegate {
									int vdCount=Convert.ToInt32(objVideoCount);
									uploadedVdCount=vdCount;

									photoVideoAlbumCount.StringValue=uploadedPhCount+"/"+photoCount_full+" photos & "+uploadedVdCount+"/"+videoCount_full+" videos uploaded";

									if(photoCount_full>uploadedPhCount || videoCount_full>uploadedVdCount){
										if (progressValue >=100f)
										{
											progressValue = 0;
										}
										progressValue += 10f;
										progressBarP.DoubleValue=progressValue;           
										progressBarP.Hidden=false;
									}else if(photoCount_full==uploadedPhCount || videoCount_full==uploadedVdCount){
										progressBarP.DoubleValue=100f;
										progressBarP.Indeterminate=false;
										progressBarP.Hidden=true;
									}
								});
							}
						}
					} catch (Exception ex) {
						
					}

				// The album list is refreshed before the loop because the per-file check below
				// reads dictAlbum_Flickr to choose the upload flag.
				flickrUploaderHelper.loadFlickrAlbum ();

				// Appends to whatever the stack still holds rather than replacing it.
				foreach (filesToUpload file_path_loc in collection_of_files)
				{
					liFilesPhotoTemp.Add (file_path_loc);
				}
					if (!checkFolderIsPused (selectedFolderName_.Replace ("%20", " "), fullFolderPathToShow.Replace ("%20", " "))) {
						while (liFilesPhotoTemp.Count > 0) {
							// Blocks while _busy is reset, so a pause takes effect between files
							// and never interrupts an upload already under way.
							_busy.WaitOne ();
							// A folder deleted while paused ends its pass here.
							if (bgw_UploadToFlickrEachFolder.CancellationPending) {
								e.Cancel = true;
								return;
							}
                            
                            string ufilePath = string.Empty;
							filesToUpload ufile = getFileToUpload ();

							// A title already in dictAlbum_Flickr sends false as
							// uploadFLICKRPhoto's third argument, and an unknown title sends true.
							// In both branches a file already recorded for this user is skipped
							// without uploading.
							if (GlobalConstFile.dictAlbum_Flickr.ContainsKey (ufile.album_name)) {
								//duplicates record checking before uploading
									if (!checkPhotoUploadedBefore (ufile.full_path, GlobalConstFile.Flickr_User_ID)) {

									// When performQuotaFunc("upload") returns true, the pass stops
									// before this file, sets ShouldEnable and shows the bar as
									// complete.
									if (mainFrm.performQuotaFunc ("upload")) {
										GlobalConstFile.ShouldEnable = true;
										setTickToGreen ();
										break;
									}

									ufilePath = flickrUploaderHelper.uploadFLICKRPhoto (ufile.album_name, ufile.full_path, false);

									// A non-empty return counts as success. The label is then
									// rebuilt from fresh database counts on the main thread, the
									// main window's GetTotalBackedUpFiles is called, and the count
									// worker starts unless it is busy.
									if (ufilePath != string.Empty) {

									this.InvokeOnMainThread (delegate {
                                                
       photoVideoAlbumCount.StringValue = getUploadedPhCount ().ToString () + "/" + photoCount_full +" photos & "+getUploadedVdCount().ToString()+"/"+videoCount_full+" videos uploaded";
   });
										mainFrm.GetTotalBackedUpFiles ();

										if (!bgw_getAllCountAndUpdate.IsBusy) {
											bgw_getAllCountAndUpdate.RunWorkerAsync ();
										}
									}
								}
							} else {

									if (!checkPhotoUploadedBefore (ufile.full_path, GlobalConstFile.Flickr_User_ID)) {
										if (mainFrm.performQuotaFunc ("upload")) {
											GlobalConstFile.ShouldEnable = true;
											setTickToGreen ();
											break;
										}
									ufilePath = flickrUploaderHelper.uploadFLICKRPhoto (ufile.album_name, ufile.full_path, true);

									if (ufilePath != string.Empty) {
									this.InvokeOnMainThread (delegate {
									photoVideoAlbumCount.StringValue = getUploadedPhCount ().ToString () + "/" + photoCount_full +" photos & "+getUploadedVdCount().ToString()+"/"+videoCount_full+" videos uploaded";
									});
									mainFrm.GetTotalBackedUpFiles ();

									if (!bgw_getAllCountAndUpdate.IsBusy) {
										bgw_getAllCountAndUpdate.RunWorkerAsync ();
									}
								}
							}
								}
						}
						// Reached when the stack empties or a break leaves the loop; the bar is
						// shown full and a count refresh follows even when the quota check stopped
						// the pass.
						GlobalConstFile.ShouldEnable = true;
						setTickToGreen ();

							if (!bgw_getAllCountAndUpdate.IsBusy) {
								bgw_getAllCountAndUpdate.RunWorkerAsync ();
							}
                       
						
					// The final label uses fresh database counts, while the bar decision below
					// compares the totals against uploadedPhCount and uploadedVdCount as last set
					// in this controller.
					var queryUploadPhotoCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + escapeSql (selectedFolderName_)+"'";
									var objPhotoCount=mineraSqliteHelper.scalarQuery(queryUploadPhotoCount);
									var queryUploadVideoCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + escapeSql (selectedFolderName_)+"'";
									var objVideoCount=mineraSqliteHelper.scalarQuery(queryUploadVideoCount);
									if(objPhotoCount!=null){
										InvokeOnMainThread (delegate {
											int photCount=Convert.ToInt32(objPhotoCount);
											int vdCount=Convert.ToInt32(objVideoCount);
										photoVideoAlbumCount.StringValue=photCount+"/"+photoCount_full+" photos & "+vdCount+"/"+videoCount_full+" videos uploaded";

											if(photoCount_full>uploadedPhCount || videoCount_full>uploadedVdCount){
												if (progressValue >=100f)
												{
													progressValue = 0;
												}
												progressValue += 10f;
												progressBarP.DoubleValue=progressValue;           
												progressBarP.Hidden=false;
											}else if(photoCount_full==uploadedPhCount || videoCount_full==uploadedVdCount){
										progressBarP.DoubleValue=100f;
												progressBarP.Indeterminate=false;
												progressBarP.Hidden=true;
										}
									});
								}
				} 
				else {

                // A folder paused in the database uploads nothing in this pass; the label and
                // tooltip point the user to resume.
                InvokeOnMainThread (delegate {
						photoVideoAlbumCount.StringValue = "Upload is paused.";
						img_PausePlay.ToolTip="Click to Resume upload for this folder.";
						progressBarP.Indeterminate = false;
                    });
                 
				}
			}catch (Exception ex) {
				Console.WriteLine (ex);
			}
		}

		/// <summary>
		/// Toggles this folder's pause. A button state of ON pauses: _busy is reset so the loop
		/// stops before its next file, and the isPaused=1 update is written at the end. Any other
		/// state resumes: isPaused=0 is written before StartWorker so a worker starting now does
		/// not read the folder as paused, then the same update runs again at the end. Errors are
		/// swallowed.
		/// </summary>
		[Action ("playPauseButton:")]
		void playPauseButton (Foundation.NSObject sender)
		{
			String sql = string.Empty;
			try {
				string foldName = selectedFolderName_.Replace ("%20", " ");
				string foldPath = fullFolderPathToShow.Replace ("%20", " ");
			// The state is compared through its text, so NSCellStateValue.On reads as "ON".
			if(img_PausePlay.State.ToString ().ToUpper () == "ON") {
					sql = "update folderAndAccountInfo set isPaused=1 where folderOrUserName='" + escapeSql (foldName) + "' and folderFullPath='" + escapeSql (foldPath) + "'";

					PauseWorker ();
					img_PausePlay.Image = NSImage.ImageNamed ("play.png");

				} else {
					// The bar is raised by 20 only when it is already at or above 100; otherwise
					// its current value is simply applied again.
					if (progressValue >= 100f) {
						progressValue += 20f;
				}
				progressBarP.DoubleValue = progressValue;

					img_PausePlay.Image = NSImage.ImageNamed ("pauseP.png");
					sql = "update folderAndAccountInfo set isPaused=0 where folderOrUserName='" + escapeSql (foldName) + "' and folderFullPath='" + escapeSql (foldPath) + "'";
					// Cleared before the upload starts, so the upload worker reads it as not paused.
					mineraSqliteHelper.insertDeleteUpdateQuery (sql);

					StartWorker ();
					// A running worker, just released, goes on with its list; its end rescans.
					if (!bgw_getFilesFromFolder.IsBusy && !bgw_UploadToFlickrEachFolder.IsBusy) {
						bgw_getFilesFromFolder.RunWorkerAsync ();
					}

				}
			int insertDeleteUpdateFile=mineraSqliteHelper.insertDeleteUpdateQuery (sql);
			}catch {
			}
		}

		/// <summary>
		/// Prints a marker line to the console and does nothing else.
		/// </summary>
		[Action ("playButton:")]
		void playButton (Foundation.NSObject sender)
		{
			Console.WriteLine ("testbtn");
		}

		/// <summary>
		/// Prints the same marker line as playButton and does nothing else.
		/// </summary>
		[Action ("startplayButton:")]
		void startplayButton (Foundation.NSObject sender)
		{
			Console.WriteLine ("testbtn");
		}
             
        /// <summary>
        /// Makes the bar determinate and full on the main thread; it does not hide the bar.
        /// </summary>
        public void setTickToGreen() {
            this.InvokeOnMainThread(delegate {
				progressBarP.Indeterminate=false;
				progressBarP.DoubleValue=100;
            });
        }
              
		/// <summary>
		/// Counts uploaded photo rows across every folder, without the photo id and photoset id
		/// filters of getUploadedPhCount; a null result or an error gives 0.
		/// </summary>
		public int GetPhotosUploadedCount()
		{
			try
			{
				string strSQLCommand = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo'";
				object objResult=mineraSqliteHelper.scalarQuery (strSQLCommand);
				if (objResult!=null)
				{
					return Convert.ToInt32(objResult);
				}
				return 0;
			}
			catch (Exception ex)
			{
				return 0;
			}
		}

		/// <summary>
		/// Video counterpart of GetPhotosUploadedCount, with the same 0 on null or error.
		/// </summary>
		public int GetVideosUploadedCount()
		{
			try
			{
				string strSQLCommand = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video'";
				object objResult=mineraSqliteHelper.scalarQuery (strSQLCommand);
				if (objResult!=null)
				{
					return Convert.ToInt32(objResult);
				}
				return 0;
			}
			catch (Exception ex)
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns true when any row exists for this path and user, whatever its uploaded flag. An
		/// error returns false, after an alert if ShowCatchException is set, so the caller goes on
		/// to upload the file.
		/// </summary>
		public bool checkPhotoUploadedBefore(string filePath, string userId)
		{
			try
			{
				string strSQLCommand = "select filePath from uploadStatus where filePath='" + escapeSql (filePath) + "'"+ " and userId='"+escapeSql (userId)+"'";
				object objResult=mineraSqliteHelper.scalarQuery (strSQLCommand);
				if (objResult!=null)
				{					
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				if(GlobalConstFile.ShowCatchException){
					NSAlert errorAlert = new NSAlert (){
						AlertStyle = NSAlertStyle.Informational,
						InformativeText = ex.ToString(),
						MessageText = "",
					};

					errorAlert.RunModal ();
				}
				return false;
			}
		}
		/// <summary>
		/// Takes one entry from numbersOfFilesToUpload under the static lock; an empty queue or an
		/// error returns an empty string.
		/// </summary>
		private string getFilesToUpload()
		{

			string values = string.Empty;
			try
			{
				lock (_object)
				{
					if (numbersOfFilesToUpload.Count > 0)
					{
							values=numbersOfFilesToUpload.Dequeue();
						return values;
					}
					return values;
}

			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				return values;
			}
		}
			

		/// <summary>
		/// Scans only the folder's own files, not its subfolders, since Directory.GetFiles is
		/// called without a search option. Matching runs only when
		/// flickrUploaderHelper.validateFlickr() returns false; otherwise both counts stay 0.
		/// Unless an exception escapes, the scan ends by setting _busy and starting the upload
		/// worker with "photos,videos", e.g. "0,0" when nothing matched.
		/// </summary>
		void bgw_getFilesFromFolder_DoWork (object sender, DoWorkEventArgs e)
		{
			try {
				collection_of_files.Clear ();
				List<string> folderList = new List<string>();
				// The list holds only this one path, so the loop below runs once.
				folderList.Add (fullFolderPathToShow.Replace("%20"," "));

				int photoCount=0, videoCount=0;
				if (folderList.Count > 0) {

					for (int i = 0; i < folderList.Count; i++) {
						try {
							
							listOfFilesToUpload = new List<string>();
							var files = Directory.GetFiles (folderList [i].ToString ());
							if (!flickrUploaderHelper.validateFlickr ()) {
								try {
								foreach (var file in files) {
									try{
									
										 // The label is set once for each file, before its
										 // extension is checked.
										 InvokeOnMainThread(()=>{ 
											photoVideoAlbumCount.StringValue = "initializing upload...";});
									

									string extensionFile = System.IO.Path.GetExtension (file);

									// Extensions are upper-cased before matching, so photo.Jpeg
									// counts as a photo; files with other extensions are left out
									// of the counts and lists.
									if (extensionFile.ToUpper () == ".JPG" || extensionFile.ToUpper () == ".JPEG" || extensionFile.ToUpper () == ".PNG" || extensionFile.ToUpper () == ".GIF" || extensionFile.ToUpper () == ".BMP" || extensionFile.ToUpper () == ".TIFF" || extensionFile.ToUpper () == ".TIF") {
										photoCount = photoCount + 1;
										listOfFilesToUpload.Add (file);
										// DirectoryInfo on a file path gives the containing folder
										// as its Parent, so /x/Trip/a.jpg gets the album name
										// Trip.
										DirectoryInfo dirr=new DirectoryInfo(file);
										filesToUpload upFile=new filesToUpload(dirr.Parent.Name.ToString(),file);
										collection_of_files.Add(upFile);

									}else if(extensionFile.ToUpper () == ".AVI" || extensionFile.ToUpper () == ".MP4" || extensionFile.ToUpper () == ".MOV" || extensionFile.ToUpper () == ".3GP" || extensionFile.ToUpper () == ".MPEG" || extensionFile.ToUpper () == ".FLV" || extensionFile.ToUpper () == ".WMV" || extensionFile.ToUpper () == ".WAV"|| extensionFile.ToUpper () == ".MKV"){
										videoCount = videoCount + 1;
										listOfFilesToUpload.Add (file);
										DirectoryInfo dirr=new DirectoryInfo(file);
										filesToUpload upFile=new filesToUpload(dirr.Parent.Name.ToString(),file);
										collection_of_files.Add(upFile);
									}
									}
									catch (Exception ex) {
								}
									
								}

								
							

								DirectoryInfo directoryName=new DirectoryInfo (folderList [i].ToString ());
								dictAlbumAndFilePath_Loc.Add (directoryName.Name.ToString (), listOfFilesToUpload);
							}catch{}
							}

						} catch (Exception e1) {
						}
					}
					photoFileCountToPass = photoCount;
					videoFileCountToPass = videoCount;
						string valueToPassMultiple = photoFileCountToPass.ToString()+","+videoFileCountToPass.ToString();
						// _busy must be set before the upload starts; otherwise the loop's first
						// WaitOne would block until a resume.
						StartWorker ();
						bgw_UploadToFlickrEachFolder.RunWorkerAsync (valueToPassMultiple);
				}
 			} catch (Exception ex) {
				
			}
		}
	
		/// <summary>
		/// Sets _busy so the upload loop's WaitOne returns; the delete path also uses it to release
		/// a paused worker so that worker sees the cancel.
		/// </summary>
		private void StartWorker()
		{
			try
			{
				_busy.Set();
			}catch(Exception et){
				if(GlobalConstFile.ShowCatchException){
					NSAlert errorAlert = new NSAlert (){
						AlertStyle = NSAlertStyle.Informational,
						InformativeText = et.ToString(),
						MessageText = "",
					};

					errorAlert.RunModal ();
				}
			}
		}

		/// <summary>
		/// Sets ShouldEnable, then resets _busy so the loop waits before its next file; an upload
		/// already under way is not interrupted.
		/// </summary>
		private void PauseWorker()
		{try{
			GlobalConstFile.ShouldEnable = true;
			_busy.Reset();
		}catch(Exception et){
				if(GlobalConstFile.ShowCatchException){
				NSAlert errorAlert = new NSAlert (){
					AlertStyle = NSAlertStyle.Informational,
						InformativeText = et.ToString(),
					MessageText = "",
				};

				errorAlert.RunModal ();
			}
		}
		}

		/// <summary>
		/// The folder counts as not paused only when isPaused reads back as the text FALSE, in any
		/// case; any other text counts as paused. If reading fails, including a null result whose
		/// ToString throws, the catch returns false, so the folder reads as not paused.
		/// </summary>
		public bool checkFolderIsPused(string folderName,string folderFulPath){
			try{
				string strsql = "select isPaused from folderAndAccountInfo where folderOrUserName='" + escapeSql (folderName) + "' and folderFullPath='" + escapeSql (folderFulPath) + "'";
				object res=mineraSqliteHelper.scalarQuery (strsql);
				if (res.ToString ().ToUpper () == "FALSE") {
					return false;
				} else {
					return true;
				}
			}catch(Exception ex){
				if(GlobalConstFile.ShowCatchException){
				NSAlert errorAlert = new NSAlert (){
					AlertStyle = NSAlertStyle.Informational,
						InformativeText = ex.ToString(),
					MessageText = "",
				};

					errorAlert.RunModal ();
				}
				return false;
			}
		}

		/// <summary>
		/// Uses the same FALSE text rule as checkFolderIsPused, but a null result returns false
		/// directly, and errors are only printed.
		/// </summary>
		public bool checkFolderContainsSubFolderAdded(string fullPath){
			try{
				string strsql = "select uploadSubFolder from folderAndAccountInfo where folderFullPath='" + escapeSql (fullPath) + "'";
				object res=mineraSqliteHelper.scalarQuery (strsql);
				if (res != null) {
					if (res.ToString ().ToUpper () == "FALSE") {
							return false;
						} else {
							return true;
						}
				}
				return false;
			}catch(Exception ex){
				Console.WriteLine(ex);
				return false;
			}
		}

		/// <summary>
		/// Returns the rows from readerQuery, or the empty table made up front if the query throws.
		/// </summary>
		public DataTable getSubFoldersList(string parentPath){
			DataTable row = new DataTable ();
			try{
				string strsql = "select fullPathSubFolder from subFolderPath where parentFolderAdded='" + escapeSql (parentPath) + "'";
				row=mineraSqliteHelper.readerQuery (strsql);
				return row;
			}catch(Exception ex){
				if(GlobalConstFile.ShowCatchException){
				NSAlert errorAlert = new NSAlert (){
					AlertStyle = NSAlertStyle.Informational,
						InformativeText = ex.ToString(),
					MessageText = "",
				};

					errorAlert.RunModal ();
				}
				return row;
				}
			}
			
		/// <summary>
		/// While the upload worker is busy, a folder can be removed only when it is paused (button
		/// ON); while it is running, an alert asks the user to pause first. The confirm dialog's
		/// first button, Yes, returns 1000, AppKit's first-button code. The worker and the main
		/// window's folder list are touched only when the delete affects exactly one row.
		/// </summary>
		[Action ("deleteFolderButton:")]
		void deleteFolderButton (Foundation.NSObject sender)
		{
			try {
				if (bgw_UploadToFlickrEachFolder.IsBusy) {
					if (img_PausePlay.State.ToString ().ToUpper () == "OFF") {
						NSAlert alert = new NSAlert () {
							AlertStyle = NSAlertStyle.Informational,
							InformativeText = "Upload is running. Kindly Pause this upload and then remove",
							MessageText = "Uploading",
						};
						alert.RunModal ();
					} else {
						string foldName = selectedFolderName_.Replace ("%20", " ");
						string foldPath = fullFolderPathToShow.Replace ("%20", " ");
						NSAlert alert = new NSAlert () {
							AlertStyle = NSAlertStyle.Informational,
							InformativeText = "Do you want to remove <" + foldName + "> folder",
							MessageText = "Remove",
						};
						alert.AddButton ("Yes");
						alert.AddButton ("No");
						nint value = alert.RunModal ();
						Console.WriteLine (value);
						if (value == 1000) {
							var _strSQLCommand = "delete from folderAndAccountInfo where folderOrUserName='" + escapeSql (foldName) + "' and folderFullPath='" + escapeSql (foldPath) + "'";
							int count_ = mineraSqliteHelper.insertDeleteUpdateQuery (_strSQLCommand);
							if (count_ == 1) {
								// The worker waiting on the paused folder is released and ends its pass.
								bgw_UploadToFlickrEachFolder.CancelAsync ();
								// The cancel flag is set before the gate opens, so the woken loop
								// sees CancellationPending instead of taking another file.
								StartWorker ();
								GlobalConstFile.ShouldEnable=true;
								mainFrm.GetAddedFolders_exist ();
							}
						} else {
							return;
						}
					}
				} else {
					// With no upload running, only the database row is deleted; there is no
					// waiting worker to release.
					string foldName = selectedFolderName_.Replace ("%20", " ");
					string foldPath = fullFolderPathToShow.Replace ("%20", " ");
					NSAlert alert = new NSAlert () {
						AlertStyle = NSAlertStyle.Informational,
						InformativeText = "Do you want to remove <" + foldName + "> folder?",
						MessageText = "Remove",
					};
					alert.AddButton ("Yes");
					alert.AddButton ("No");
					nint value = alert.RunModal ();
					Console.WriteLine (value);
					if (value == 1000) {
						var _strSQLCommand = "delete from folderAndAccountInfo where folderOrUserName='" + escapeSql (foldName) + "' and folderFullPath='" + escapeSql (foldPath) + "'";
						int count_ = mineraSqliteHelper.insertDeleteUpdateQuery (_strSQLCommand);
						if (count_ == 1) {
							GlobalConstFile.ShouldEnable=true;
							mainFrm.GetAddedFolders_exist ();
						}
					} else {
						return;
					}
				}
			} catch (Exception ex) {
				if(GlobalConstFile.ShowCatchException){
				NSAlert errorAlert = new NSAlert (){
					AlertStyle = NSAlertStyle.Informational,
						InformativeText = ex.ToString(),
					MessageText = "",
				};
				errorAlert.RunModal ();
					}
			}


		}
		/// <summary>
		/// Applies the stored pause state to the button: a paused folder shows play with state On,
		/// which matches the ON test in playPauseButton and deleteFolderButton. bool.ToString gives
		/// True, so the upper-case compare is a plain bool check.
		/// </summary>
		public override void AwakeFromNib ()
		{
			test.StringValue = addedFolderName;
			test.ToolTip = fullFolderPathToShow;
			if (newisPaused.ToString().ToUpper() == "TRUE") {
				this.InvokeOnMainThread (delegate {
					img_PausePlay.ToolTip="Click to Resume upload for this folder.";
					img_PausePlay.Image = NSImage.ImageNamed ("play.png");
					img_PausePlay.State = NSCellStateValue.On;
				});
			} else {
				InvokeOnMainThread (delegate {
					img_PausePlay.ToolTip="Click to Pause upload for this folder.";
					img_PausePlay.Image = NSImage.ImageNamed ("pauseP.png");
					img_PausePlay.State = NSCellStateValue.Off;

				});
			}
		}

		void bgw_getFilesFromFolder_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e)
		{
		}

		void Initialize ()
		{
		}
		
		/// <summary>
		/// Casts the base view to FolderTableViewUI; the cast throws if the loaded view is of
		/// another type.
		/// </summary>
		new public FolderTableViewUI View {
			get { return (FolderTableViewUI)base.View; }
		}

		/// <summary>
		/// Disposes each outlet that is set and then clears it, so a second call does nothing.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (img_PausePlay != null) {
				img_PausePlay.Dispose ();
				img_PausePlay = null;
			}

			if (photoVideoAlbumCount != null) {
				photoVideoAlbumCount.Dispose ();
				photoVideoAlbumCount = null;
			}

			if (progressBarP != null) {
				progressBarP.Dispose ();
				progressBarP = null;
			}

			if (test != null) {
				test.Dispose ();
				test = null;
			}
		}
	}
}
