/*
 * Drives the scan-and-upload cycle for one watched folder shown as a row in the main window. The
 * constructor wires several BackgroundWorkers and starts a scan, which sorts the folder's
 * top-level files by extension into collection_of_files and then starts the upload worker with the
 * photo and video counts as one "photos,videos" string. The upload worker copies that collection
 * into liFilesPhotoTemp, takes files from its end one at a time, skips those already recorded as
 * uploaded, and refreshes the status label from counts in the database tables; its completion
 * handler may start another scan. Pausing closes the _busy ManualResetEvent and stores isPaused
 * for the folder, so the loop blocks before its next file; resuming and removal open the gate
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FlickrNet;

namespace FlickrUploader
{
    /// <summary>
    /// Interaction logic for ucAddFolder.xaml
    /// </summary>
    public partial class ucAddFolder : UserControl
    {

        private static readonly object _object = new object();
        /// <summary>
        /// Full path of the watched folder: the one path the scan reads, the label tooltip, and,
        /// together with selectedFolderName_, the key of this folder's row in folderAndAccountInfo.
        /// </summary>
        private string fullFolderPathToShow = "";
        /// <summary>
        /// Display name of the folder; pause lookups pair it with the full path, and every
        /// per-folder count query filters uploadStatus.uploadedInFolder on it alone, so two watched
        /// folders with the same name share those counts.
        /// </summary>
        private string selectedFolderName_ = "";

        /// <summary>
        /// Owning window, asked for the upload quota check, for total refreshes and for reloading
        /// the folder list.
        /// </summary>
        private MainWindow mainFrm;

        /// <summary>
        /// Scans the folder and, at its end, starts the upload worker; it is started again by
        /// resume, by the sub-folder icon and by the upload completion handler.
        /// </summary>
        private BackgroundWorker bgw_getFilesFromFolder;
        /// <summary>
        /// Runs one upload pass; it is the only worker here set to accept CancelAsync, which folder
        /// removal uses.
        /// </summary>
        private BackgroundWorker bgw_UploadToFlickrEachFolder;


        /// <summary>
        /// Same control as progressBarForUpload: indeterminate while a pass is active, and set to
        /// value 100 through setTickToGreen when a pass ends.
        /// </summary>
        private ProgressBar progressBarP;

        private bool isNewFolder = false;
        /// <summary>
        /// Posts one log message at a time; every caller checks IsBusy first, so a message raised
        /// while a post is still running is dropped rather than queued.
        /// </summary>
        private BackgroundWorker bgw_putIntoLogEntries;
        /// <summary>
        /// Refreshes the global counts through GlobalConstFile.getFlickrSmugmugOrganizerCount after
        /// uploads and at the end of a pass.
        /// </summary>
        private BackgroundWorker bgw_getAllCountAndUpdate;
        /// <summary>
        /// File paths collected for the folder during a scan, stored under the folder name in
        /// dictAlbumAndFilePath_Loc.
        /// </summary>
        private List<string> listOfFilesToUpload;

        private BackgroundWorker bgwUpload1;
        private BackgroundWorker bgwUpload2;
        private BackgroundWorker bgwUpload3;
        private BackgroundWorker bgwUpload4;
        private BackgroundWorker bgwUpload5;
        
        /// <summary>
        /// Pause gate for the upload loop, which waits on it before each file. It starts
        /// unsignaled; the scan opens it with StartWorker before each pass, PauseWorker closes it,
        /// and resume or removal open it again. The same instance is published as
        /// GlobalConstFile._busy_global.
        /// </summary>
        private readonly ManualResetEvent _busy = new ManualResetEvent(false);
        private static AutoResetEvent resetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Photo and video totals from the latest scan; they travel to the upload worker as one
        /// string, for example "12,3" for 12 photos and 3 videos.
        /// </summary>
        private int photoFileCountToPass = 0;
        private int videoFileCountToPass = 0;
        /// <summary>
        /// Each scan clears this list and fills it with the folder's files.
        /// </summary>
        List<filesToUpload> collection_of_files = new List<filesToUpload>();
        /// <summary>
        /// Folder name mapped to the file paths found by the scan; entries go in with Add, which
        /// throws for a name already present.
        /// </summary>
        Dictionary<string, List<string>> dictAlbumAndFilePath_Loc = new Dictionary<string, List<string>>();
        /// <summary>
        /// Totals the status label divides by, parsed from the worker argument at the start of each
        /// pass.
        /// </summary>
        int photoCount_full = 0;
        int videoCount_full = 0;
        /// <summary>
        /// Uploaded counts shown in the label; a pass loads them from the database when stored
        /// results exist, and uploadInput increments them.
        /// </summary>
        int uploadedPhCount = 0;
        int uploadedVdCount = 0;
        /// <summary>
        /// Successful uploads in the current pass; reset to zero when each pass starts, and a zero
        /// value stops the completion handler from scanning again.
        /// </summary>
        int uploadedInThisPass = 0;

        /// <summary>
        /// Work queue for a pass, filled from collection_of_files and drained from its end by
        /// getFileToUpload under lock(this).
        /// </summary>
        public List<filesToUpload> liFilesPhotoTemp = new List<filesToUpload>();
        /// <summary>
        /// Pairs an album name with one file path so both can travel as a single worker argument.
        /// </summary>
        private class KeyAndValue
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Sets up one folder row: stores the inputs, shows the name and full path, picks the pause
        /// or play icon, wires the workers, and starts a launch log post and the first scan. An
        /// exception anywhere in the body stops the remaining wiring and is shown only when
        /// GlobalConstFile.ShowCatchException is set.
        /// </summary>
        public ucAddFolder(string FolderName, MainWindow MainLoc, string fullPath, bool isPaused, bool IsNewFolder)
        {
            InitializeComponent();
            try
            {
                mainFrm = MainLoc;
                
                isNewFolder = IsNewFolder;
                progressBarP = progressBarForUpload;

                // Exposes this control's pause gate globally; each newly built folder row replaces
                // the reference with its own gate.
                GlobalConstFile._busy_global = _busy;


                selectedFolderName_ = FolderName;
                fullFolderPathToShow = fullPath;

                // Invoke runs the update on the UI thread and waits for it, so the label is set
                // before the icon checks below.
                this.Dispatcher.Invoke(() =>
                {
                    lbl_folderName.Text = FolderName;
                    lbl_folderName.ToolTip = fullFolderPathToShow;

                });

                // A paused folder shows play.png; otherwise a play icon is switched to pauseP.png.
                // The icon's pack URI is read back later as this control's record of whether it is
                // paused.
                if (isPaused.ToString().ToUpper() == "TRUE")
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        img_PausePlay.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/FlickrUploader;component/Images/play.png"));
                    });
                }
                else if (img_PausePlay.Source.ToString() == "pack://application:,,,/FlickrUploader;component/Images/play.png")
                {
                    this.Dispatcher.Invoke(() =>
                    {
                    img_PausePlay.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/FlickrUploader;component/Images/pauseP.png")); 
                    });
                }
                
                //**********************************getting the file from the folder
                bgw_getFilesFromFolder = new BackgroundWorker();
                // The scan worker has no cancellation or progress support; its completion handler
                // does nothing, because the scan's DoWork starts the upload itself.
                bgw_getFilesFromFolder.DoWork += new DoWorkEventHandler(bgw_getFilesFromFolder_DoWork);
                bgw_getFilesFromFolder.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_getFilesFromFolder_RunWorkerCompleted);

              
                bgw_UploadToFlickrEachFolder = new BackgroundWorker();
                bgw_UploadToFlickrEachFolder.DoWork += new DoWorkEventHandler(bgw_UploadToFlickrEachFolder_DoWork);
                bgw_UploadToFlickrEachFolder.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_UploadToFlickrEachFolder_RunWorkerCompleted);
                // The upload loop checks CancellationPending right after each wait on _busy, so a
                // cancel takes effect before the next file is taken.
                bgw_UploadToFlickrEachFolder.WorkerSupportsCancellation = true;


                bgw_putIntoLogEntries = new BackgroundWorker();
                bgw_putIntoLogEntries.DoWork += new DoWorkEventHandler(bgw_putIntoLogEntries_DoWork);
                bgw_putIntoLogEntries.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_putIntoLogEntries_RunWorkerCompleted);

                bgw_getAllCountAndUpdate = new BackgroundWorker();
                bgw_getAllCountAndUpdate.DoWork += new DoWorkEventHandler(bgw_getAllCountAndUpdate_DoWork);
                bgw_getAllCountAndUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_getAllCountAndUpdate_RunWorkerCompleted);

                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(" Flickr Uploader Luanching ");

             
                // The first scan runs even for a paused folder; the upload worker then checks the
                // stored pause flag before taking any file.
                if (!bgw_getFilesFromFolder.IsBusy)
                    bgw_getFilesFromFolder.RunWorkerAsync();
                     
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Posts the message given as the worker argument with the flickr log token; any failure is
        /// discarded, so logging never interrupts the scan or the uploads.
        /// </summary>
        private void bgw_putIntoLogEntries_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string textToSend = e.Argument.ToString();
                GlobalConstFile.postToLogentries(GlobalConstFile.token_log_flickr, textToSend);

            }
            catch (Exception ex)
            {
            }
        }

        private void bgw_putIntoLogEntries_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        /// <summary>
        /// Signals _busy, releasing a loop blocked in WaitOne and letting later waits pass straight
        /// through until PauseWorker resets it.
        /// </summary>
        private void StartWorker()
        {
            try
            {
                _busy.Set();
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Sets ShouldEnable and resets _busy. A file already being uploaded finishes; the loop
        /// then blocks before taking the next one.
        /// </summary>
        private void PauseWorker()
        {
            try
            {
                GlobalConstFile.ShouldEnable = true;
                _busy.Reset();
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Checks whether the user chose to include subfolders within the folder
        /// </summary>
        public bool checkFolderContainsSubFolderAdded(string fullPath)
        {
            try
            {

                string status="";
                // Reads uploadSubFolder for the row whose folderFullPath matches; single quotes in
                // the path are doubled so the text stays inside the SQL literal.
                string query_checkIfContainsSubfolder = "select uploadSubFolder from folderAndAccountInfo where folderFullPath='"+fullPath.Replace("'", "''")+"'";
                object ob=mineraSqliteHelper.scalarQuery(query_checkIfContainsSubfolder);
                // No matching row gives false and a failed query also gives false; any stored
                // value whose text is not FALSE, in any letter case, gives true.
                if (ob != null)
                {
                    status = ob.ToString();
                    if (status.ToUpper() == "FALSE")
                    {
                        //if user doesnt choose to include the subfolder
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                    

                }
                else
                {
                    return false;
                }


            }
            catch(Exception ex)
            {
                return false;
            }
          
        }
        
        /// <summary>
        /// Asks a Yes/No question and opens the sub-folder tree dialog only on Yes; No leaves
        /// everything unchanged.
        /// </summary>
        public void showSubfolderDialog()
        {
            MessageBoxResult rsltQuestion;
            rsltQuestion = MessageBox.Show("Would you like to add sub-folders too for the upload?", "Add sub-folders", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (rsltQuestion == MessageBoxResult.Yes)
            {
                showSubFolderTreeStructure();
            }


        }

        public void insertSubFoldersIntoDb(string subFolderPath,string parentPath)
        {
            try
            {
                // Adds one sub-folder row linked to its parent path; the affected row count is
                // ignored and no existing row is looked up first.
                string query_insert = "INSERT INTO subFolderPath (fullPathSubFolder, parentFolderAdded) VALUES ('" + subFolderPath.Replace("'", "''") + "','" + parentPath.Replace("'", "''") + "')";
                int i = mineraSqliteHelper.insertDeleteUpdateQuery(query_insert);

            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        private void update_subFolderUploadBit(string path)
        {
            try
            {
                // Sets uploadSubFolder to 1 for the folder row; when no row matches the path,
                // nothing changes and no error is raised.
                string query_updateSubFolderAsTrue = "update folderAndAccountInfo set uploadSubFolder=1 where folderFullPath='"+path.Replace("'", "''")+"'";
                int i = mineraSqliteHelper.insertDeleteUpdateQuery(query_updateSubFolderAsTrue);
            }
            catch(Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }


        }

       
        /// <summary>
        /// Walks the tree depth first, adding each directory before its children and registering it
        /// as a folder entry through GlobalConstFile. For A containing A\B, which contains A\B\C,
        /// the list becomes A, A\B, A\B\C. There is no try block, so an unreadable directory throws
        /// to the caller and leaves the walk partly done.
        /// </summary>
        private void LoadSubDirs(string dir, List<string> listOfSubFolders)
        {
            Console.WriteLine(dir);

                //****************************inserting into app
                listOfSubFolders.Add(dir.ToString());

                DirectoryInfo info = new DirectoryInfo(dir);
                

                GlobalConstFile.addFolderOrAccountDetailsIntoDB("folder", info.Name.ToString(), dir.ToString(), "", "");

                string[] subDirs = Directory.GetDirectories(dir);
                foreach (string subDir in subDirs)
                {
                    LoadSubDirs(subDir, listOfSubFolders);
                }

         }


        /// <summary>
        /// Rebuilds collection_of_files from the folder's files and starts an upload pass. Only the
        /// top folder is listed and Directory.GetFiles reads that directory alone, so files in
        /// sub-folders are not collected here. The scan runs on a worker thread, so every label
        /// change goes through Dispatcher.Invoke.
        /// </summary>
        void bgw_getFilesFromFolder_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Clearing first means each pass works on the folder's current contents; files
                // deleted from disk since the last scan drop out.
                collection_of_files.Clear();
                List<string> listOfPathCollection = new List<string>();
                listOfPathCollection.Add(fullFolderPathToShow);
                

                int countOfPhotos = 0;
                int countOfVideos = 0;
                if (listOfPathCollection.Count > 0)
                {

                    for (int k = 0; k < listOfPathCollection.Count; k++)
                    {
                        try
                        {
                            
                                listOfFilesToUpload = new List<string>();
                                // GetFiles throws if the folder is gone or unreadable; the catch
                                // below then skips this path, and the counts handed on stay at
                                // zero.
                                var filesInDir = Directory.GetFiles(listOfPathCollection[k].ToString());

                                #region "validate flickr instance and backup section"
                                // Files are collected only when validateFlickr returns false; when
                                // it returns true, collection_of_files stays empty and the pass
                                // receives "0,0".
                                if (!flickrUploaderHelper.validateFlickr())
                                {
                                    foreach (var file in filesInDir)
                                    {
                                        try
                                        {
                                            this.Dispatcher.Invoke(() =>
                                            {
                                                lbl_showCountStatus.Content = "initializing upload...";
                                            });

                                            // Path.GetExtension keeps the dot and the original
                                            // case, hence the ToUpper comparisons; a file without
                                            // an extension gives an empty string and matches
                                            // neither list.
                                            string extensionOfFiles = Path.GetExtension(file);
                                            if (extensionOfFiles.ToUpper() == ".JPG" || extensionOfFiles.ToUpper() == ".JPEG" || extensionOfFiles.ToUpper() == ".PNG" || extensionOfFiles.ToUpper() == ".GIF" || extensionOfFiles.ToUpper() == ".BMP" || extensionOfFiles.ToUpper() == ".TIFF" || extensionOfFiles.ToUpper() == ".TIF")
                                            {
                                                countOfPhotos++;
                                                listOfFilesToUpload.Add(file);

                                                // The DirectoryInfo is built on the file path only
                                                // to reach its parent; the new entry holds that
                                                // parent value and the full file path.
                                                DirectoryInfo dirInfo = new DirectoryInfo(file);
                                                filesToUpload files = new filesToUpload(dirInfo.Parent.ToString(), file);
                                                collection_of_files.Add(files);
                                            }
                                            else if (extensionOfFiles.ToUpper() == ".AVI" || extensionOfFiles.ToUpper() == ".MP4" || extensionOfFiles.ToUpper() == ".MOV" || extensionOfFiles.ToUpper() == ".3GP" || extensionOfFiles.ToUpper() == ".MPEG" || extensionOfFiles.ToUpper() == ".FLV" || extensionOfFiles.ToUpper() == ".WMV" || extensionOfFiles.ToUpper() == ".MKV" || extensionOfFiles.ToUpper() == ".WAV")
                                            {
                                                countOfVideos++;
                                                listOfFilesToUpload.Add(file);
                                                DirectoryInfo dirInfo = new DirectoryInfo(file);
                                                filesToUpload files = new filesToUpload(dirInfo.Parent.ToString(), file);
                                                collection_of_files.Add(files);
                                            }


                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure on one file is reported at most once and
                                            // the loop goes on to the next file.
                                            if (GlobalConstFile.ShowCatchException)
                                                MessageBox.Show(ex.ToString());
                                        }
                                    }

                                    // On a rescan the same folder name is already in the
                                    // dictionary, so Add throws and the catch below absorbs it;
                                    // counting and the upload start still follow.
                                    string dirName = new DirectoryInfo(listOfPathCollection[k].ToString()).Name;
                                    dictAlbumAndFilePath_Loc.Add(dirName.ToString(), listOfFilesToUpload);

                                }
                                #endregion



                            
                        }
                        catch (Exception ex)
                        {
                            if (GlobalConstFile.ShowCatchException)
                                MessageBox.Show(ex.ToString());
                        }
                    }
                    // Counts are handed to the upload worker as text; for example 4 photos and 2
                    // videos become "4,2".
                    photoFileCountToPass = countOfPhotos;
                    videoFileCountToPass = countOfVideos;
                    string totPhotoVideo = photoFileCountToPass.ToString() + "," + videoFileCountToPass.ToString();
                    // Opening the gate here lets a new pass run even after an earlier pause; the
                    // pass itself reads the stored isPaused value before uploading anything.
                    StartWorker();
                    // If the upload worker is still running, RunWorkerAsync throws
                    // InvalidOperationException. The outer catch absorbs it, and the running loop
                    // carries on with the files it already holds.
                    bgw_UploadToFlickrEachFolder.RunWorkerAsync(totPhotoVideo);

                   
                }



            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Returns the sub-folder paths stored under parentPath; on failure the empty DataTable
        /// created first is returned instead.
        /// </summary>
        public DataTable getSubFoldersList(string parentPath)
        {
            DataTable dt = new DataTable();
            try
            {
                string queryGetSubFolderList = "select fullPathSubFolder from subFolderPath where parentFolderAdded='" + parentPath.Replace("'", "''") +"'";
                dt = mineraSqliteHelper.readerQuery(queryGetSubFolderList);
                return dt;
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());

                return dt;
            }
        }

        /// <summary>
        /// True only when a row for this path and user is marked uploaded='1'. A null user id is
        /// compared as an empty string. A failed query returns false, so the file is then treated
        /// as not yet uploaded.
        /// </summary>
        public bool checkPhotoUploadedBefore(string filePath,string userId)
        {
            try
            {
                string queryToCheckPhotoSuccUploaded = "select filePath from uploadStatus where filePath='" + filePath.Replace("'","''") + "' and userId='"+(userId ?? "").Replace("'", "''")+"' and uploaded='1'";
                object objUploaded = mineraSqliteHelper.scalarQuery(queryToCheckPhotoSuccUploaded);
                if (objUploaded != null)
                {
                    //  if users have already succesfully backed up this file
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());

                return false;
            }
        }

      

        private void bgw_getFilesFromFolder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {


        }

        readonly object _objectFolAlbumLoad = new object();

     
        /// <summary>
        /// Uploads one file with false as the third argument and, on a non-empty result, raises the
        /// matching counter, logs it, redraws the label and asks the main window for new totals. An
        /// empty result changes nothing, and every exception is discarded.
        /// </summary>
        private void uploadInput(string key, string fileToUpload)
        {
            try
            {
                 Console.WriteLine("UPLOADING >> " + fileToUpload + " IN ALBUM >> " + key);
                string uploadStringReturned = flickrUploaderHelper.uploadFLICKRPhoto(key, fileToUpload, false);
                // A non-empty string from uploadFLICKRPhoto counts as success everywhere in this
                // control.
                if (uploadStringReturned != "")
                {
                    string extensionOfFiles = Path.GetExtension(fileToUpload);
                    if (extensionOfFiles.ToUpper() == ".JPG" || extensionOfFiles.ToUpper() == ".JPEG" || extensionOfFiles.ToUpper() == ".PNG" || extensionOfFiles.ToUpper() == ".GIF" || extensionOfFiles.ToUpper() == ".BMP" || extensionOfFiles.ToUpper() == ".TIFF" || extensionOfFiles.ToUpper() == ".TIF")
                    {
                        uploadedPhCount++;
                        if (!bgw_putIntoLogEntries.IsBusy)
                            bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " uploaded photo count > " + uploadedPhCount + "/" + photoCount_full + DateTime.Now);

                        // Invoke blocks the calling worker until the label is redrawn, so the
                        // counter and the label stay in step.
                        this.Dispatcher.Invoke(() =>
                        {
                            lbl_showCountStatus.Content = uploadedPhCount + "/" + photoCount_full + " photos & " + uploadedVdCount + "/" + videoCount_full + " videos uploaded";
                        });

                        mainFrm.GetTotalBackedUpFiles();

                    }
                    else if (extensionOfFiles.ToUpper() == ".AVI" || extensionOfFiles.ToUpper() == ".MP4" || extensionOfFiles.ToUpper() == ".MOV" || extensionOfFiles.ToUpper() == ".3GP" || extensionOfFiles.ToUpper() == ".MPEG" || extensionOfFiles.ToUpper() == ".FLV" || extensionOfFiles.ToUpper() == ".WMV")
                    {
                        uploadedVdCount++;
                        if (!bgw_putIntoLogEntries.IsBusy)
                            bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " uploaded photo count > " + uploadedVdCount + "/" + videoCount_full + DateTime.Now);

                        this.Dispatcher.Invoke(() =>
                        {

                            lbl_showCountStatus.Content = uploadedPhCount + "/" + photoCount_full + " photos & " + uploadedVdCount + "/" + videoCount_full + " videos uploaded";
                        });

                        mainFrm.GetTotalBackedUpFiles();
                    }


                 
                }

            }catch(Exception ex)
            {
            }
        
        }


        private void bgwUpload1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            Console.WriteLine("COMPLETED.......................");
        }

        /// <summary>
        /// Unpacks a KeyAndValue argument and uploads it through uploadInput; an argument of
        /// another type becomes null under the as cast, and the resulting exception is discarded.
        /// </summary>
        private void bgwUpload1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                //the argument holds the album name and the corresponding file inside the folder
                var dictAlbumAndFilePath_Loc_temp = e.Argument as KeyAndValue;
                string key = dictAlbumAndFilePath_Loc_temp.Key;
                string fileToUpload = dictAlbumAndFilePath_Loc_temp.Value;

                //uploads the photo or video into the album named after the folder
                uploadInput(key, fileToUpload);
            }
            catch(Exception ex)
            {

            }
        }



        /// <summary>
        /// Counts this folder's uploaded photos that have both a photo id and an album id; a null
        /// result throws in ToString and, like any other failure, yields 0.
        /// </summary>
        private int getUploadedPhCount()
        {
            try
            {
                string query_getPhCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + selectedFolderName_.Replace("'", "''") + "'";
                object obj_PhCount = mineraSqliteHelper.scalarQuery(query_getPhCount);
                return Convert.ToInt32(obj_PhCount.ToString());
            }
            catch (Exception ex)
            {
                return 0;
            }


          
        }

        /// <summary>
        /// Same count as getUploadedPhCount, for rows marked as video.
        /// </summary>
        private int getUploadedVdCount()
        {
            try
            {
                string query_getVdCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + selectedFolderName_.Replace("'", "''") + "'";
                object obj_VdCount = mineraSqliteHelper.scalarQuery(query_getVdCount);
                return Convert.ToInt32(obj_VdCount.ToString());
            }
            catch (Exception ex)
            {
                return 0;
            }

        }

        /// <summary>
        /// Removes and returns the last queued entry, so files are taken in reverse of the order
        /// they were queued: for [a, b, c] the first call yields c. An empty queue yields null. The
        /// lock on this instance keeps the count check and the removal together.
        /// </summary>
        private filesToUpload getFileToUpload()
        {
            lock (this)
            {
              
                filesToUpload ftu = null;
                Console.WriteLine("file count above >> "+ liFilesPhotoTemp.Count);
                if (liFilesPhotoTemp.Count > 0)
                {
                    ftu = liFilesPhotoTemp[liFilesPhotoTemp.Count - 1];
                    liFilesPhotoTemp.RemoveAt(liFilesPhotoTemp.Count - 1);
                }
                Console.WriteLine("file count below >> " + liFilesPhotoTemp.Count);

                return ftu;
            }
        }

        /// <summary>
        /// Refreshes the global counts; any failure is discarded.
        /// </summary>
        private void bgw_getAllCountAndUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {

                GlobalConstFile.getFlickrSmugmugOrganizerCount();
            }
            catch (Exception ex)
            {
            }
        }

        private void bgw_getAllCountAndUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// One upload pass. It parses the totals, loads stored counts for the label, then, unless
        /// informedUser is set, loads albums, queues the scanned files and, when the folder is not
        /// paused, uploads them one at a time behind the _busy gate. A quota hit, an empty queue or
        /// folder removal ends the pass.
        /// </summary>
        void bgw_UploadToFlickrEachFolder_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                uploadedInThisPass = 0;
                // A null argument keeps the totals from the previous pass; a string without a
                // comma throws at index 1 and ends the pass through the outer catch.
                if (e.Argument != null)
                {
                    string photoVideoCounts = e.Argument.ToString();
                    string photoCount = photoVideoCounts.Split(',')[0];
                    string videoCount = photoVideoCounts.Split(',')[1];

                    photoCount_full = Convert.ToInt32(photoCount);
                    videoCount_full = Convert.ToInt32(videoCount);
                }



                try
                {

                    // countOfAll covers every uploaded row for the folder name, with no id checks;
                    // only when it is above zero are the stricter photo and video counts loaded.
                    string queryUploadedCount = "select count(filePath) from uploadStatus where uploaded='1' and uploadedInFolder='" + selectedFolderName_.Replace("'", "''") + "'";
                    object objUploadedCount = mineraSqliteHelper.scalarQuery(queryUploadedCount);
                    int countOfAll = Convert.ToInt32(objUploadedCount);
                    if (countOfAll > 0)
                    {
                        string queryUploadPhotoCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + selectedFolderName_.Replace("'", "''") + "'";
                        object objPhotoCount = mineraSqliteHelper.scalarQuery(queryUploadPhotoCount);

                        string queryUploadVideoCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + selectedFolderName_.Replace("'", "''") + "'";
                        object objVideoCount = mineraSqliteHelper.scalarQuery(queryUploadVideoCount);
                        if (objPhotoCount != null)
                        {
                            // The counter is assigned inside the Invoke delegate; Invoke waits for
                            // it, so the value is set before the video result is applied below.
                            this.Dispatcher.Invoke(() =>
                            {
                                int value = Convert.ToInt32(objPhotoCount);
                                uploadedPhCount = value;
                                lbl_showCountStatus.Content = uploadedPhCount + "/" + photoCount_full + " photos & " + uploadedVdCount + "/" + videoCount_full + " videos uploaded";

                            });


                        }

                        if (objVideoCount != null)
                        {
                            this.Dispatcher.Invoke(() =>
                            {

                                int value = Convert.ToInt32(objVideoCount);
                                uploadedVdCount = value;
                                lbl_showCountStatus.Content = uploadedPhCount + "/" + photoCount_full + " photos & " + uploadedVdCount + "/" + videoCount_full + " videos uploaded";


                            });
                        }
                    }

                }
                catch (Exception ex)
                {
                }
                // With informedUser set, the pass only marks the bar complete and uploads nothing.
                if (GlobalConstFile.informedUser)
                {
                    GlobalConstFile.ShouldEnable = true;
                    setTickToGreen();
                }
                else
                {
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + "  Under Upload Do_work + photo video for upload count > " + e.Argument.ToString() + "  " +DateTime.Now);

                    // Runs before the loop, which reads GlobalConstFile.dictAlbum_Flickr for every
                    // file it takes.
                    flickrUploaderHelper.loadFlickrAlbum();

                    // The whole collection is copied on every pass. Files already marked uploaded
                    // are then skipped by checkPhotoUploadedBefore.
                    foreach (filesToUpload file in collection_of_files) liFilesPhotoTemp.Add(file);




                    // The stored isPaused flag is read once per pass; a pause made during the loop
                    // works through _busy instead.
                    if (!checkFolderIsPused(selectedFolderName_, fullFolderPathToShow))
                    {

                        // A break or the cancellation return leaves any remaining entries queued;
                        // the next pass appends the whole collection after them, and those new
                        // entries are taken first.
                        while (liFilesPhotoTemp.Count > 0)
                        {

                            // Blocks without a timeout while the folder is paused; the gate is
                            // checked once per file.
                            _busy.WaitOne(Timeout.Infinite);
                            // A folder removed while paused ends its pass here.
                            if (bgw_UploadToFlickrEachFolder.CancellationPending)
                            {
                                // Setting Cancel makes the completion handler see e.Cancelled and
                                // skip the rescan.
                                e.Cancel = true;
                                return;
                            }

                                string uploadStringReturned = "";
                                // Taking the entry removes it from the queue even when it is then
                                // skipped or the quota check stops the loop.
                                filesToUpload fileToUpload = getFileToUpload();
                           

                                 // The entry's album_name is looked up among album titles. When no
                                 // album matches, the upload call below passes true as its third
                                 // argument instead of false.
                                 if (GlobalConstFile.dictAlbum_Flickr.ContainsKey(fileToUpload.album_name))
                                {
                                
                                       
                                    // Already-uploaded files are skipped without a quota check and
                                    // without changing uploadedInThisPass.
                                    if (!checkPhotoUploadedBefore(fileToUpload.full_path, GlobalConstFile.Flickr_User_ID))
                                    {

                                    // performQuotaFunc("upload") returning true ends the loop: the
                                    // bar is set to complete and the remaining files wait for a
                                    // later pass.
                                    if (!mainFrm.performQuotaFunc("upload"))
                                    {
                                         

                                        uploadStringReturned = flickrUploaderHelper.uploadFLICKRPhoto(fileToUpload.album_name, fileToUpload.full_path, false);
                                        if (uploadStringReturned != "")
                                        {
                                            // Only successful uploads count toward
                                            // uploadedInThisPass, which decides whether a rescan
                                            // follows the pass.
                                            uploadedInThisPass++;
                                            this.Dispatcher.Invoke(() => {
                                                // The label here is rebuilt from fresh database
                                                // counts rather than from the in-memory counters.
                                                lbl_showCountStatus.Content = getUploadedPhCount().ToString() + "/" + photoCount_full + " photos & " + getUploadedVdCount().ToString() + "/" + videoCount_full + " videos uploaded";
                                              
                                        });

                                            mainFrm.GetTotalBackedUpFiles();

                                            // Skipped while a refresh is still running; another
                                            // refresh is attempted once the loop ends.
                                            if (!bgw_getAllCountAndUpdate.IsBusy)
                                                bgw_getAllCountAndUpdate.RunWorkerAsync();
                                        }
                                    }
                                    else
                                    {
                                        GlobalConstFile.ShouldEnable = true;
                                        setTickToGreen();
                                        break;
                                    }
                                    
                                     }
                                }
                                else
                                {
  
                                    // The steps mirror the branch for a known album: skip uploaded
                                    // files, stop on the quota check, count and refresh on
                                    // success.
                                    if (!checkPhotoUploadedBefore(fileToUpload.full_path, GlobalConstFile.Flickr_User_ID))
                                    {


                                        if (!mainFrm.performQuotaFunc("upload"))
                                        {
             

                                        uploadStringReturned = flickrUploaderHelper.uploadFLICKRPhoto(fileToUpload.album_name, fileToUpload.full_path, true);
                                        if (uploadStringReturned != "")
                                        {
                                            uploadedInThisPass++;
                                            this.Dispatcher.Invoke(() =>
                                            {
                                                lbl_showCountStatus.Content = getUploadedPhCount().ToString() + "/" + photoCount_full + " photos & " + getUploadedVdCount().ToString() + "/" + videoCount_full + " videos uploaded";
                                               
                                        });

                                            mainFrm.GetTotalBackedUpFiles();

                                            if (!bgw_getAllCountAndUpdate.IsBusy)
                                                bgw_getAllCountAndUpdate.RunWorkerAsync();
                                        }
                                    }
                                    else
                                    {
                                        GlobalConstFile.ShouldEnable = true;
                                        setTickToGreen();
                                        break;
                                    }
                                    
                                }
                                    
                            }

                        }

                        // finally after we are done uploading pics n videos, wetter or not we might be successful
                        GlobalConstFile.ShouldEnable = true;

                        // The bar is set to complete before the final counts are read and shown.
                        setTickToGreen();

                        if (!bgw_getAllCountAndUpdate.IsBusy)
                            bgw_getAllCountAndUpdate.RunWorkerAsync();

                        string queryUploadPhotoCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + selectedFolderName_.Replace("'", "''") + "'";
                        object objPhotoCount = mineraSqliteHelper.scalarQuery(queryUploadPhotoCount);

                        string queryUploadVideoCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>'' and uploadedInFolder='" + selectedFolderName_.Replace("'", "''") + "'";
                        object objVideoCount = mineraSqliteHelper.scalarQuery(queryUploadVideoCount);

                        // Both counts are shown once the photo result is not null; a null video
                        // result converts to 0 through Convert.ToInt32.
                        if (objPhotoCount != null)
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                int uploadedPhotos = Convert.ToInt32(objPhotoCount);
                                int uploadedVideos = Convert.ToInt32(objVideoCount);
                                lbl_showCountStatus.Content = uploadedPhotos + "/" + photoCount_full + " photos & " + uploadedVideos + "/" + videoCount_full + " videos uploaded";


                            });
                        }
                    }
                    else
                    {
                        // A paused folder gets the paused label and a stopped bar, and the queued
                        // entries stay in liFilesPhotoTemp for a later pass.
                        this.Dispatcher.Invoke(() =>
                        {

                            lbl_showCountStatus.Content = "Upload is paused.";
                            img_PausePlay.ToolTip = "Click to Resume upload.";
                            progressBarP.IsIndeterminate = false;
                        });
                    }


                }
            }
            catch (Exception ex)
            {
                // Any failure that reaches here ends the pass normally, so the completion handler
                // still runs with e.Cancelled false.
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }


        }



        /// <summary>
        /// Counts uploaded photo rows across all folders and users, without the id checks of
        /// getUploadedPhCount; a null result or a failure gives 0.
        /// </summary>
        public int GetPhotosUploadedCount()
        {
            try
            {

                string queryId = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo'";
                object ob = mineraSqliteHelper.scalarQuery(queryId);
                if (ob != null)
                {
                    return Convert.ToInt32(ob);
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception ex)
            {
                return 0;

            }

        }

        /// <summary>
        /// Video counterpart of GetPhotosUploadedCount, with the same null and failure handling.
        /// </summary>
        public int GetVideosUploadedCount()
        {
            try
            {

                string queryId = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video'";
                object ob = mineraSqliteHelper.scalarQuery(queryId);
                if (ob != null)
                {
                    return Convert.ToInt32(ob);
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception ex)
            {
                return 0;

            }

        }

        /// <summary>
        /// Stops the indeterminate animation and fills the bar; it goes through Dispatcher.Invoke,
        /// so worker threads can call it.
        /// </summary>
        public void setTickToGreen()
        {
            this.Dispatcher.Invoke(() =>
            {
                progressBarP.IsIndeterminate = false;
                progressBarP.Value = 100;
            });
        }

        /// <summary>
        /// Fetches the account's photosets through FlickrNet and adds each title with its id to
        /// GlobalConstFile.dictAlbum_Flickr, keeping the first id when titles repeat. The lock on
        /// the type serializes the fetch across all folder rows, and the dictionary is filled on
        /// the UI thread. Errors here are shown regardless of ShowCatchException.
        /// </summary>
        private void loadFlickrAlbum()
        {
            try
            {

                lock (typeof(ucAddFolder))
                {
                    // The network call runs on the calling thread while the lock is held.
                    PhotosetCollection photosets = GlobalConstFile.myFlickr.PhotosetsGetList();

                    this.Dispatcher.Invoke(() =>
                    {
                        foreach (Photoset p in photosets)
                        {
                            try
                            {
                                if (!GlobalConstFile.dictAlbum_Flickr.ContainsKey(p.Title))
                                {
                                    GlobalConstFile.dictAlbum_Flickr.Add(p.Title, p.PhotosetId);
                                }
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    });
                }



            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void bgw_UploadToFlickrEachFolder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs when a pass ends. uploadedPhCount is assigned from the database only at the
            // start of a pass, when stored results exist, and in uploadInput. The comparison
            // therefore uses that value, and videos are not compared. When the counts differ, the
            // pass uploaded at least one file and the folder is not paused, the scan and upload
            // start again, unless informedUser is set or performQuotaFunc("upload") returns true.
            // A pass that uploaded nothing, or that ended because the folder was removed, is not
            // repeated.
            if (uploadedPhCount==photoCount_full || uploadedInThisPass == 0 || e.Cancelled)
            {
                //all the photos have finished being uploaded
            }
         else
            {
                //checking if paused
                if (!checkFolderIsPused(selectedFolderName_, fullFolderPathToShow))
                {
                    // With informedUser set, the pass is not restarted.
                    if (!GlobalConstFile.informedUser)
                    {
                   
                        // A true quota result returns before the bar or the scan is touched.
                        if (mainFrm.performQuotaFunc("upload") )
                            return;

                        this.Dispatcher.Invoke(() =>
                        {
                            progressBarP.IsIndeterminate = true;
                        });
                        // The rescan counts the folder again and starts a new pass, so passes keep
                        // repeating while each one uploads something and the photo counts still
                        // differ.
                        if (!bgw_getFilesFromFolder.IsBusy)
                            bgw_getFilesFromFolder.RunWorkerAsync();
                    }
                    else
                    {
                        //do not run and restart the upload, as we have already informed user Pausing upload
                    }
                }

        }
     
        
        }

        /// <summary>
        /// Reads isPaused for the row matching both name and path; any value whose text is not
        /// FALSE counts as paused. A missing row makes ToString throw, and the catch returns false,
        /// so a removed folder reads as not paused.
        /// </summary>
        public bool checkFolderIsPused(string folderName, string folderFulPath)
        {
            try
            {
                string queryPause = "select isPaused from folderAndAccountInfo where folderOrUserName='"+ folderName.Replace("'", "''") + "' and folderFullPath='"+ folderFulPath.Replace("'", "''") + "'";
                object o = mineraSqliteHelper.scalarQuery(queryPause);

                if (o.ToString().ToUpper()=="FALSE")
                {
                    return false;
                }
                else
                {
                    return true;
                }



            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());

                return false;
            }
           
        }

        /// <summary>
        /// Opens the folder visibility dialog modally over the main window, passing it the full
        /// path.
        /// </summary>
        private void img_ShowVisibility_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            try
            {

               
                folderVisibility window = new folderVisibility(fullFolderPathToShow);
                window.Owner = mainFrm;
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        private void img_BackUpAgain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Refused while a pass runs; otherwise the user is only asked to confirm.
                if (bgw_UploadToFlickrEachFolder.IsBusy)
                {
                    MessageBox.Show("Upload is running", "Uploading", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;

                }

                MessageBoxResult rsltRefresh = MessageBox.Show("DravoTia will upload all photos (and or videos) from this folder from start.Do you still want to Proceed?", "Backup Again", MessageBoxButton.YesNo, MessageBoxImage.None);

            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                  MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Toggles pause from the icon currently shown: pauseP.png means running, so a click
        /// pauses; play.png means paused, so a click resumes. The matching isPaused update is
        /// written at the end of the method.
        /// </summary>
        private void img_PausePlay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            string update_pausePlay = "";
            try
            {
                
                    string selectedDirectoryName = selectedFolderName_;
                    string selectedFilePathName = fullFolderPathToShow;
                // BitmapImage.ToString returns its source URI, so this comparison reads the icon's
                // pack URI.
                if (img_PausePlay.Source.ToString() == "pack://application:,,,/FlickrUploader;component/Images/pauseP.png")
                {
                    img_PausePlay.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/FlickrUploader;component/Images/play.png"));
                    // "change the icon to play"
                    update_pausePlay = "update folderAndAccountInfo set isPaused=1 where folderOrUserName='" + selectedDirectoryName.Replace("'", "''") + "' and folderFullPath='" + selectedFilePathName.Replace("'", "''") + "'";
                    this.Dispatcher.Invoke(() =>
                    {

                        lbl_showCountStatus.Content = "Upload is paused.";
                        img_PausePlay.ToolTip = "Click to Resume upload.";
                        progressBarP.IsIndeterminate = false;
                    });

                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + "  pause upload " + DateTime.Now);

                    // The loop stops at its next WaitOne; a file already in flight still finishes
                    // and is counted.
                    PauseWorker();
                }
                else if (img_PausePlay.Source.ToString() == "pack://application:,,,/FlickrUploader;component/Images/play.png")
                {
                    img_PausePlay.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/FlickrUploader;component/Images/pauseP.png"));
                    img_PausePlay.ToolTip = "Click to Pause upload.";
                    // "change the icon to pause"
                    progressBarP.IsIndeterminate = true;
                    update_pausePlay = "update folderAndAccountInfo set isPaused=0 where folderOrUserName='" + selectedDirectoryName.Replace("'", "''") + "' and folderFullPath='" + selectedFilePathName.Replace("'", "''") + "'";
                    // The row is cleared before the upload starts, so the upload worker reads it as
                    // not paused.
                    mineraSqliteHelper.insertDeleteUpdateQuery(update_pausePlay);
                    StartWorker();
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + "  Resume upload " + DateTime.Now);

                    // Resuming rescans the folder when no pass is running. A worker still blocked
                    // on _busy has already been released by StartWorker above and continues with
                    // its existing list; its end starts the rescan if files are left.
                    if (!bgw_getFilesFromFolder.IsBusy && !bgw_UploadToFlickrEachFolder.IsBusy)
                        bgw_getFilesFromFolder.RunWorkerAsync();
                }




                // The isPaused row is written here after either branch has run; on Resume it was
                // already written before the upload started.
                int i = mineraSqliteHelper.insertDeleteUpdateQuery(update_pausePlay);
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        private void img_ShowSubFolders_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Refused while a pass runs; otherwise a rescan starts unless one is already
                // running, with the text byicon as its argument.
                if (bgw_UploadToFlickrEachFolder.IsBusy)
                {

                    MessageBox.Show("Upload is running", "Uploading", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                    string isByIcon = "byicon";
                if (!bgw_getFilesFromFolder.IsBusy)
                    bgw_getFilesFromFolder.RunWorkerAsync(isByIcon);

            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }


        /// <summary>
        /// Stores the folder's direct sub-directories in GlobalConstFile.directoriesArrayInGlobal,
        /// then opens the sub-folder tree dialog modally over the main window. If the folder cannot
        /// be read, GetDirectories throws and the dialog does not open.
        /// </summary>
        public void showSubFolderTreeStructure()
        {

            try
            {
                
                    GlobalConstFile.directoriesArrayInGlobal = Directory.GetDirectories(fullFolderPathToShow);
                    subFolderTree window = new subFolderTree(fullFolderPathToShow);
                    window.Owner = mainFrm;
                    window.ShowDialog();

                


            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }


        }

        /// <summary>
        /// Removes the folder after confirmation: logs the click, deletes its folderAndAccountInfo
        /// row and, when exactly one row went away, cancels and releases the upload worker and asks
        /// the main window to refresh its folders.
        /// </summary>
        private void img_removeFolder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + "  Remove folder clicked " + DateTime.Now);

                // Removal is refused only while a pass is running and the icon shows pauseP.png. A
                // paused folder may be removed while its worker is still waiting on _busy; removal
                // then cancels that worker.
                if (bgw_UploadToFlickrEachFolder.IsBusy)
                {
                    if (img_PausePlay.Source.ToString() == "pack://application:,,,/FlickrUploader;component/Images/pauseP.png")
                    {
                        MessageBox.Show("Upload is running. Kindly Pause this upload and then remove", "Uploading", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                }


                string selectedDirectoryName = selectedFolderName_;
                string selectedFilePathName = fullFolderPathToShow;


                MessageBoxResult rsltAvail = MessageBox.Show("Do you want to remove <" + selectedDirectoryName + "> folder", "Remove", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (rsltAvail == MessageBoxResult.Yes)
                {
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + "  folder removed " + DateTime.Now);


                    string query_deleteOriginalFolderPath = "delete from folderAndAccountInfo where folderOrUserName='" + selectedDirectoryName.Replace("'", "''") + "' and folderFullPath='" + selectedFilePathName.Replace("'", "''") + "'";
                    int i = mineraSqliteHelper.insertDeleteUpdateQuery(query_deleteOriginalFolderPath);


                    // Any other count, such as zero when the name or path no longer matches a row,
                    // leaves the worker and the main window untouched.
                    if (i == 1)
                    {
                        // A worker waiting on a paused folder is released and ends its pass.
                        bgw_UploadToFlickrEachFolder.CancelAsync();
                        // CancelAsync runs before StartWorker, so the released loop sees
                        // CancellationPending at once and takes no further file.
                        StartWorker();
                        // Asks the main window to refresh its list of added folders.
                        mainFrm.GetAddedFolders_exist();

                        GlobalConstFile.ShouldEnable = true;

                    }

                }


            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

       
        /// <summary>
        /// Hands the folder path to Process.Start, which opens it through the shell; a missing
        /// folder throws and is shown only when ShowCatchException is set.
        /// </summary>
        private void lbl_folderName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Process.Start(fullFolderPathToShow);
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }



    }
}
