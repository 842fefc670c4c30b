using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Data;
using FlickrNet;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Threading;
using System.Media;
using System.Net;
using Facebook;
using System.Xml.XPath;
using System.Dynamic;
using Newtonsoft.Json;
using System.Configuration;
using System.Data.SQLite;
using System.Web;


namespace FlickrUploader
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        private BackgroundWorker bgw_uploadPhoto;
        private BackgroundWorker bgw_checkModifiedDirectory;
        System.Windows.Forms.NotifyIcon notify;
        System.Windows.Forms.ContextMenuStrip trayMenu = new System.Windows.Forms.ContextMenuStrip();
        BackgroundWorker bgw_OnAppStart;
        static string mineraKey = "key=YOUR_API_KEY";
        static string mineraEndpoint = "https://api.vendor.example/json_api.php";
        private BackgroundWorker bgw_ChooseFolderMainScreen;
        private BackgroundWorker bgw_forCheckUpdate;
        private BackgroundWorker bgw_forCheckUpdate_auto;
        private BackgroundWorker bgw_putIntoLogEntries;
        private BackgroundWorker bgw_updateCountInMain;
        private Dictionary<string, List<FileSystemWatcher>> folderWatchers = new Dictionary<string, List<FileSystemWatcher>>();
        public MainWindow()
        {
        InitializeComponent();

        try
        {
            bgw_OnAppStart = new BackgroundWorker();
            bgw_OnAppStart.DoWork += new DoWorkEventHandler(bgw_OnAppStart_DoWork);
            bgw_OnAppStart.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_OnAppStart_RunWorkerCompleted);
            bgw_OnAppStart.RunWorkerAsync();

            bgw_ChooseFolderMainScreen = new BackgroundWorker();
            bgw_ChooseFolderMainScreen.DoWork += new DoWorkEventHandler(bgw_ChooseFolderMainScreen_DoWork);
            bgw_ChooseFolderMainScreen.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_ChooseFolderMainScreen_RunWorkerCompleted);

            bgw_forCheckUpdate = new BackgroundWorker();
            bgw_forCheckUpdate.DoWork += new DoWorkEventHandler(bgw_forCheckUpdate_DoWork);
            bgw_forCheckUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_forCheckUpdate_RunWorkerCompleted);

            bgw_forCheckUpdate_auto=new BackgroundWorker();
            bgw_forCheckUpdate_auto.DoWork += new DoWorkEventHandler(bgw_forCheckUpdate_auto_DoWork);
            bgw_forCheckUpdate_auto.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_forCheckUpdate_auto_RunWorkerCompleted);

            bgw_putIntoLogEntries = new BackgroundWorker();
            bgw_putIntoLogEntries.DoWork += new DoWorkEventHandler(bgw_putIntoLogEntries_DoWork);
            bgw_putIntoLogEntries.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_putIntoLogEntries_RunWorkerCompleted);

            bgw_updateCountInMain = new BackgroundWorker();
            bgw_updateCountInMain.DoWork += new DoWorkEventHandler(bgw_updateCountInMain_DoWork);
            bgw_updateCountInMain.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_updateCountInMain_RunWorkerCompleted);

            // The folder watcher's worker: a folder added in this session, before ViewWorkingMainGrid
            // ever ran, already has a watcher.
            bgw_checkModifiedDirectory = new BackgroundWorker();
            bgw_checkModifiedDirectory.DoWork += new DoWorkEventHandler(bgw_checkModifiedDirectory_DoWork);
            bgw_checkModifiedDirectory.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_checkModifiedDirectory_RunWorkerCompleted);

                if(!bgw_putIntoLogEntries.IsBusy)
            bgw_putIntoLogEntries.RunWorkerAsync(" Flickr Uploader Luanching ");

            AllNewGridCollapse();
            grid_SplashScreen.Visibility = Visibility.Visible;

            InitializeNotifyIcon();
          }
           
            catch (Exception w)
        {
                if (GlobalConstFile.ShowCatchException)
             MessageBox.Show(w.ToString());
        }
        }
        private void bgw_putIntoLogEntries_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string msg = e.Argument.ToString();
                GlobalConstFile.postToLogentries(GlobalConstFile.token_log_flickr, msg);
            }
            catch (Exception w)
            {
            }
        }
        private void bgw_putIntoLogEntries_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
         
        }

        private void bgw_forCheckUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                try
                {
                    HttpWebRequest http = (HttpWebRequest)WebRequest.Create("http://www.vendor.example/setupfiles/FlickrUploader/update/windows/FlickrUploader_new_version.txt");


                    HttpWebResponse response = (HttpWebResponse)http.GetResponse();
                    var stream = new StreamReader(response.GetResponseStream());
                    string getVersion = stream.ReadToEnd().ToString();
                    string getActualVersion=getVersion;
                    getVersion = getVersion.Replace(".", "");
                    stream.Close();

                    string appVersion = ConfigurationManager.AppSettings["installVersion"].ToString();
                    appVersion = appVersion.Replace(".", "");
                    string buildVersion = ConfigurationManager.AppSettings["buildVersion"].ToString();
                    appVersion = appVersion + buildVersion;

                    if (Convert.ToInt32(getVersion) > Convert.ToInt32(appVersion))
                    {
                        MessageBoxResult download = MessageBox.Show("A new version of Flickr Uploader (" + getActualVersion + ") is available. Do you want to proceed with the update? Flickr Uploader will Exit and Restart in the process.", "Flickr Uploader Update", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (download == MessageBoxResult.Yes)
                        {
                            try
                            {

                                WebClient client = new WebClient();
                                client.DownloadFile("https://www.vendor.example/setupfiles/FlickrUploader/update/windows/downloadDll.exe", Path.GetTempPath() + "downloadDll.exe");
                                if (GetOSName() == "Windows Vista")
                                {
                                    System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
                                    info.UseShellExecute = true;
                                    info.Verb = "runas";
                                    info.FileName = Path.GetTempPath() + "downloadDll.exe";
                                    System.Diagnostics.Process.Start(info);
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        this.Close();
                                        App.Current.Shutdown();
                                    }));
                                }
                                else
                                {
                                    System.Diagnostics.Process.Start(Path.GetTempPath() + "downloadDll.exe");
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        this.Close();
                                        App.Current.Shutdown();
                                    }));
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Sorry, Flickr Uploader could not be updated. Please contact us at team@vendor.example for help.");
                            }
                        }
                    }
                    else
                    {
                        if (e.Argument == null)
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBox.Show(this, "You are running latest version of Flickr Uploader");
                            }));
                        }
                    }

                }
                catch (Exception ex)
                {
                    // A check that the user asked for reports its failure too.
                    if (e.Argument == null)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            MessageBox.Show(this, "Flickr Uploader could not check for updates. Please check your internet connection and try again.");
                        }));
                    }
                }
            }
            catch (Exception sds)
            {
            }
        }

        private void bgw_forCheckUpdate_auto_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                try
                {
                    HttpWebRequest http = (HttpWebRequest)WebRequest.Create("http://www.vendor.example/setupfiles/FlickrUploader/update/windows/FlickrUploader_new_version.txt");


                    HttpWebResponse response = (HttpWebResponse)http.GetResponse();
                    var stream = new StreamReader(response.GetResponseStream());
                    string getVersion = stream.ReadToEnd().ToString();
                    string getActualVersion = getVersion;
                    getVersion = getVersion.Replace(".", "");
                    stream.Close();

                    string appVersion = ConfigurationManager.AppSettings["installVersion"].ToString();
                    appVersion = appVersion.Replace(".", "");
                    string buildVersion = ConfigurationManager.AppSettings["buildVersion"].ToString();
                    appVersion = appVersion + buildVersion;

                    if (Convert.ToInt32(getVersion) > Convert.ToInt32(appVersion))
                    {
                        MessageBoxResult download = MessageBox.Show("A new version of Flickr Uploader (" + getActualVersion + ") is available. Do you want to proceed with the update? Flickr Uploader will Exit and Restart in the process.", "Flickr Uploader Update", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (download == MessageBoxResult.Yes)
                        {
                            try
                            {

                                WebClient client = new WebClient();
                                client.DownloadFile("https://www.vendor.example/setupfiles/FlickrUploader/update/windows/downloadDll.exe", Path.GetTempPath() + "downloadDll.exe");
                                if (GetOSName() == "Windows Vista")
                                {
                                    System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
                                    info.UseShellExecute = true;
                                    info.Verb = "runas";
                                    info.FileName = Path.GetTempPath() + "downloadDll.exe";
                                    System.Diagnostics.Process.Start(info);
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        this.Close();
                                        App.Current.Shutdown();
                                    }));
                                }
                                else
                                {
                                    System.Diagnostics.Process.Start(Path.GetTempPath() + "downloadDll.exe");
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        this.Close();
                                        App.Current.Shutdown();
                                    }));
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Sorry, Flickr Uploader could not be updated. Please contact us at team@vendor.example for help.");
                            }
                        }
                    }
                    else
                    {
                    }

                }
                catch (Exception ex)
                {
                }
            }
            catch (Exception sds)
            {
            }
        }

        public string GetOSName()
        {
            OperatingSystem os = Environment.OSVersion;
            String osName = "UNKNOWN";

            switch (os.Platform)
            {
                case PlatformID.Win32Windows:

                    switch (os.Version.Minor)
                    {
                        case 0:
                            osName = "Windows 95";
                            break;
                        case 10:
                            if (os.Version.Revision.ToString() == "2222A")
                            {
                                osName = "Windows 98 Second Edition";
                            }
                            else
                            {
                                osName = "Windows 98";
                            }
                            break;
                        case 90:
                            osName = "Windows Me";
                            break;

                    }
                    break;
                case PlatformID.Win32NT:

                    switch (os.Version.Major)
                    {
                        case 3:
                            osName = "Windows NT 3.51";
                            break;
                        case 4:
                            osName = "Windows NT 4.0";
                            break;
                        case 5:

                            if (os.Version.Minor == 0)
                            {
                                osName = "Windows 2000";
                            }
                            else if (os.Version.Minor == 1)
                            {
                                osName = "Windows XP";
                            }
                            else if (os.Version.Minor == 2)
                            {
                                osName = "Windows Server 2003";
                            }
                            break;
                        case 6:
                            osName = "Windows Vista";
                            break;
                    }
                    break;
            }
            return osName;
        }

        private void bgw_forCheckUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
           
        }

        private void bgw_forCheckUpdate_auto_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        
        }

        private void bgw_OnAppStart_DoWork(object sender, DoWorkEventArgs e)
        {
            CheckLoginStateInCurrentMachine();
        }

        private void bgw_OnAppStart_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
           
        }

        public void CheckLoginStateInCurrentMachine()
        {
            try
            {
            
                    string s = "select loginEmail from userInfo";
                    object o = mineraSqliteHelper.scalarQuery(s);

                    if (o != null)
                    {
                        GlobalConstFile.FlickrUploader_UserEmail = o.ToString();
                        if(!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " Flickr Uploader launched "+DateTime.Now);
                        if (!bgw_forCheckUpdate_auto.IsBusy)
                        bgw_forCheckUpdate_auto.RunWorkerAsync();
                       
                        GlobalConstFile.verifyUserAndFix(o.ToString(), "Flickr Uploader", "Windows", "Free");

                        string paidOrFree = GlobalConstFile.getUserPaidOrFree(o.ToString());
                        if (paidOrFree.ToUpper() == "FREE")
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                GlobalConstFile.userCurrentPlan = "free";
                                this.Title = "Flickr Uploader (Free)";
                            }));
                        }
                        else if (paidOrFree.ToUpper() == "PAID")
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                GlobalConstFile.userCurrentPlan = "premium";
                                this.Title = "Flickr Uploader (Premium)";
                            }));
                        }

                        performQuotaFunc("upload");
                        ViewWorkingMainGrid(o.ToString());

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            grid_SplashScreen.Visibility = Visibility.Collapsed;
                        }));
                    }
                    else
                    {
                        if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(" Email > "+GlobalConstFile.FlickrUploader_UserEmail+" New entry.Going to First screen "+DateTime.Now);
                        ViewLoginGrid();
                    }
                
            }
            catch (Exception h)
            {
            }
     }

        public bool performQuotaFunc()
        {
            bool makeOrNotVisi = false;
            try
            {
                int totalBackedUp = 0;
                totalBackedUp = checkIfFreeQuotaExceeds();

                if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE" & totalBackedUp == GlobalConstFile.freeUserQuota)
                {
                    makeOrNotVisi = true;
                    MessageBoxResult download = MessageBox.Show("You have exhausted the free plan limit of 500 photos & videos uploads. Please Upgrade to Premium for Unlimited uploads. Would you like to Upgrade?", "Flickr Uploader Premium", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (download == MessageBoxResult.Yes)
                    {
                        GlobalConstFile.informedUser = true;
                        System.Diagnostics.Process.Start("http://www.vendor.example/loginuser/" + GlobalConstFile.AffiliateCode + "-F");
                    }
                    else
                    {
                        GlobalConstFile.informedUser = true;
                    }
                }
                else if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE" & totalBackedUp > GlobalConstFile.freeUserQuota)
                {
                    makeOrNotVisi = true;
                    MessageBoxResult download = MessageBox.Show("You have exhausted the free plan limit of 500 photos & videos uploads. Please Upgrade to Premium for Unlimited uploads. Would you like to Upgrade?", "Flickr Uploader Premium", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (download == MessageBoxResult.Yes)
                    {
                        GlobalConstFile.informedUser = true;
                        System.Diagnostics.Process.Start("http://www.vendor.example/loginuser/" + GlobalConstFile.AffiliateCode + "-F");
                    }
                    else
                    {
                        GlobalConstFile.informedUser = true;
                    }
                }
                return makeOrNotVisi;
            }
            catch (Exception uo)
            {
                return makeOrNotVisi;
            }
        }

        private void bgw_updateCountInMain_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                GlobalConstFile.getFlickrSmugmugOrganizerCount();
            }
            catch (Exception cv)
            {
            }
        }

        private void bgw_updateCountInMain_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }

        public bool performQuotaFunc(string source)
        {
             bool makeOrNotVisi=false;
             int totalBackedUp;
            try
            {
               totalBackedUp = checkIfFreeQuotaExceeds();

                if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE" & totalBackedUp == GlobalConstFile.freeUserQuota)
                {
                    makeOrNotVisi = true;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        grid_showQuotaExpireInfo.Visibility = Visibility.Visible;
                    }));

                        if (source.ToUpper() != "CLOSE")
                        {
                         if(!bgw_updateCountInMain.IsBusy)
                            bgw_updateCountInMain.RunWorkerAsync();
                        }
                }
                else if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE" & totalBackedUp > GlobalConstFile.freeUserQuota)
                {
                    makeOrNotVisi = true;

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                         grid_showQuotaExpireInfo.Visibility = Visibility.Visible;
                    }));

                        if (source.ToUpper() != "CLOSE")
                        {
                            if (!bgw_updateCountInMain.IsBusy)
                                bgw_updateCountInMain.RunWorkerAsync();
                        }
                }
                return makeOrNotVisi;
            }
            catch (Exception uo)
            {
                return makeOrNotVisi;
            }
        }

        public int GetPhotosUploadedCount()
        {
            try
            {
                string ss = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo'";

                object h = mineraSqliteHelper.scalarQuery(ss);

                if (h != null)
                {
                    return Convert.ToInt32(h);
                }
                return 0;
            }
            catch (Exception u)
            {
                return 0;
            }
        }
        public int GetVideosUploadedCount()
        {
            try
            {
                string ss = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video'";

                object h = mineraSqliteHelper.scalarQuery(ss);

                if (h != null)
                {
                    return Convert.ToInt32(h);
                }
                return 0;
            }
            catch (Exception u)
            {
                return 0;
            }
        }

        public void ViewWorkingMainGrid(string userName)
        {
            try
            {
                if (!CheckAlreadyOneAccountConnected())
                {
                    this.Dispatcher.Invoke(new Action(() =>
                      {
                          AllNewGridCollapse();
                          grid_ConnectFlickrAccount.Visibility = Visibility.Visible;
                          grid_TopMost.Visibility = Visibility.Visible;
                          lbl_UserName.Content = "Welcome, " + userName;
                      }));


                    //This is new user i.e connect flickr
                }
                else
                {
                    if (!isFolderAssociated())
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                            {
                                AllNewGridCollapse();
                                grid_accountSuccessAndAddFolder.Visibility = Visibility.Visible;
                                grid_TopMost.Visibility = Visibility.Visible;
                                lbl_UserName.Content = "Welcome, " + userName;
                            }));
                        //add folder grid
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                           {
                               AllNewGridCollapse();
                               grid_MainWorking.Visibility = Visibility.Visible;
                               grid_TopMost.Visibility = Visibility.Visible;
                               lbl_UserName.Content = "Welcome, " + userName;
                               img_AddFlickrAccount.Visibility = Visibility.Collapsed;
                               GlobalConstFile.reachedMainWorkingGrid = true;
                           }));
                    }
                }

                GetAddedAccounts_exist();
                GetAddedFolders_exist();

                bgw_uploadPhoto = new BackgroundWorker();
                bgw_uploadPhoto.DoWork += new DoWorkEventHandler(bgw_uploadPhoto_DoWork);
                bgw_uploadPhoto.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_uploadPhoto_RunWorkerCompleted);

                bgw_checkModifiedDirectory = new BackgroundWorker();
                bgw_checkModifiedDirectory.DoWork += new DoWorkEventHandler(bgw_checkModifiedDirectory_DoWork);
                bgw_checkModifiedDirectory.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_checkModifiedDirectory_RunWorkerCompleted);

                //get the total count of files backed up
                GetTotalBackedUpFiles_atStart();

            }
            catch (Exception sd)
            {
            }
        }

        public bool isFolderAssociated()
        {
            try
            {
                string ss = "select folderOrUserName from folderAndAccountInfo where folderOrAccount='folder'";

                object h = mineraSqliteHelper.scalarQuery(ss);

                if (h != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception o)
            {
                return false;
            }
        }

        public void ViewLoginGrid()
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                   {
                       AllNewGridCollapse();
                       grid_LoginWithGoogleFB.Visibility = Visibility.Visible;
                   }));

            }
            catch (Exception h)
            {
            }
        }

        private void AllNewGridCollapse()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                grid_LoginWithGoogleFB.Visibility = Visibility.Collapsed;
                grid_ConnectFlickrAccount.Visibility = Visibility.Collapsed;
                grid_accountSuccessAndAddFolder.Visibility = Visibility.Collapsed;
                grid_MainWorking.Visibility = Visibility.Collapsed;
                grid_TopMost.Visibility = Visibility.Collapsed;
                grid_Help.Visibility = Visibility.Collapsed;
                grid_MyAccount.Visibility = Visibility.Collapsed;
                grid_SplashScreen.Visibility = Visibility.Collapsed;
                grid_showQuotaExpireInfo.Visibility = Visibility.Collapsed;
            }));
        }

        private JObject updateDatabase(Dictionary<string, string> diWhere, Dictionary<string, string> diData, string tblName)
        {
            try
            {
                string whereData = JsonConvert.SerializeObject(diWhere, Newtonsoft.Json.Formatting.Indented);
                string selectData = JsonConvert.SerializeObject(diData, Newtonsoft.Json.Formatting.Indented);
                string httpRes = httpResponseFun("update", "0", tblName, whereData, selectData);

                return JObject.Parse(httpRes);
            }
            catch (Exception u)
            {
                return null;
            }
        }

        public static string httpResponseFun(string op, string ml, string tb, string whereData, string selectData)
        {
            StreamReader reader = null;
            Stream dataStream = null;
            WebResponse response = null;
            string data =

            mineraKey +
            "&op=" + op +
                    "&ml=" + ml +
                    "&tb=" + tb +
                    "&data=" + HttpUtility.UrlEncode(selectData) +
                    "&wh=" + HttpUtility.UrlEncode(whereData);
             data= data+ "&mineraVersion=";
             string resultText = "";
            try
            {
                WebRequest request = WebRequest.Create(mineraEndpoint);
                request.Method = "POST";
                byte[] postBytes = Encoding.UTF8.GetBytes(data);

                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = postBytes.Length;
               dataStream =  request.GetRequestStream();
               dataStream.Write(postBytes, 0, postBytes.Length);
                dataStream.Close();

               response = request.GetResponse();


                Console.WriteLine(((HttpWebResponse)response).StatusDescription);
               dataStream = response.GetResponseStream();
               reader = new StreamReader(dataStream);
 
                resultText = reader.ReadToEnd();
                Console.WriteLine(resultText);

                return resultText;
            }
            
            catch (Exception sd)
            {
                return "";
            }
            finally
            {
                if (reader != null) reader.Close();
                if (dataStream != null) dataStream.Close();
                if (response != null) response.Close();
            }
        }

        private void InstallMeOnStartUp()
        {
            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                System.Reflection.Assembly curAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                rk.SetValue(curAssembly.GetName().Name, curAssembly.Location);

            }
            catch
            {
            }
        }

        private void InitializeNotifyIcon()
        {
            notify = new System.Windows.Forms.NotifyIcon();
            notify.Icon = Properties.Resources.logo16x16;
            notify.Text = "Flickr Uploader";
            notify.Visible = true;
            notify.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(Notify_MouseDoubleClick);

            System.Drawing.Image quite = Properties.Resources.quite;
            System.Drawing.Image open = Properties.Resources.logo16x161;
            System.Drawing.Image update = Properties.Resources.updates;
            System.Drawing.Image aboutus = Properties.Resources.backupinfo;

            trayMenu.Items.Add("Open Flickr Uploader", open).Click += new EventHandler(showMainWindow);
            trayMenu.Items.Add("Check Update",update).Click+=new EventHandler(CheckUpdate);
            trayMenu.Items.Add("About Us", aboutus).Click += new EventHandler(AboutUs);
            trayMenu.Items.Add("Quit",quite).Click += new EventHandler(shutDownApplication);
            notify.ContextMenuStrip = trayMenu;
        }

        private void AboutUs(object sender, EventArgs e)
        {
            try
            {
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " About us clicked " + DateTime.Now);
                AboutUs dg = new AboutUs();
                dg.ShowDialog();
            }
            catch (Exception qq)
            {
            }
        }

        private void CheckUpdate(object sender,EventArgs e)
        {
            try
            {
                if (!bgw_putIntoLogEntries.IsBusy)
                bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " Check update clicked " + DateTime.Now);
                if (!bgw_forCheckUpdate.IsBusy)
                bgw_forCheckUpdate.RunWorkerAsync();
            }
            catch (Exception w)
            {
            }
        }

        private void showMainWindow(object sender, EventArgs e)
        {
            try
            {
                if (this.WindowState == WindowState.Minimized)
                {
                    this.WindowState = WindowState.Normal;
                    this.ShowInTaskbar = true;
                }
            }
            catch (Exception w)
            {
            }
        }

        protected void shutDownApplication(object sender, EventArgs e)
        {
            try
            {
                MessageBoxResult download = MessageBox.Show("Sure you want to quit Flickr Uploader?", "Quit Flickr Uploader?", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (download == MessageBoxResult.Yes)
                {
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " Quit app selected " + DateTime.Now);
                    if (!bgw_updateCountInMain.IsBusy)
                    bgw_updateCountInMain.RunWorkerAsync();
                    System.Windows.Application.Current.Shutdown();
                }
                else
                {
                    return;
                }
            }
            catch (Exception er)
            {

            }
        }

        private void Notify_MouseDoubleClick(object sender,
             System.Windows.Forms.MouseEventArgs e)
        {
            showMainWindow();
        }

        private void showMainWindow()
        {
            try
            {
                if (this.WindowState == WindowState.Minimized)
                {
                    this.WindowState = WindowState.Normal;
                    this.ShowInTaskbar = true;
                }
            }
            catch (Exception w)
            {
            }
        }

        public void DisableCrossIconOfAccount()
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    img_RemoveConnectedFlickrAccount.IsEnabled = false;
                }));
            }
            catch (Exception jg)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(jg.ToString());
            }
        }
        public void EnableCrossIconOfAccount()
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (GlobalConstFile.ShouldEnable)
                    {
                        img_RemoveConnectedFlickrAccount.IsEnabled = true;
                    }
                }));
            }
            catch (Exception jg)
            {
                if (GlobalConstFile.ShowCatchException)
               
                MessageBox.Show(jg.ToString());
            }
        }

        private void btn_ChooseAndFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                System.Windows.Forms.FolderBrowserDialog showFolder = new System.Windows.Forms.FolderBrowserDialog();
                if (showFolder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    DirectoryInfo dir = new DirectoryInfo(showFolder.SelectedPath);
                    if (GlobalConstFile.addFolderOrAccountDetailsIntoDB("folder", dir.Name.ToString(), showFolder.SelectedPath.ToString(), "", ""))
                    {
                        AddSeletedFolderIntoList(showFolder.SelectedPath);
                    }
                    else
                    {
                        MessageBox.Show("Folder already added.");
                    }
                }

            }
            catch (Exception jg)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(jg.ToString());
            }
        }

        public void GetAddedFolders_exist()
        {
            try
            {
                DataTable tb_existOrNot;

                this.Dispatcher.Invoke(new Action(() =>
                    {
                        GlobalConstFile.stkpnl_UC_AddNEwFolder.Children.Clear();
                    }));


                string query = "select folderOrUserName,folderFullPath,isPaused from folderAndAccountInfo where folderOrAccount='folder' order by id desc";

                tb_existOrNot = mineraSqliteHelper.readerQuery(query);

                if (tb_existOrNot.Rows.Count > 0)
                {
                    for (int e = 0; e < tb_existOrNot.Rows.Count; e++)
                    {
                        try
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                                {
                                    GlobalConstFile.stkpnl_UC_AddNEwFolder.Orientation = Orientation.Vertical;
                                }));

                            bool isPausedOrNot = false;
                            if (tb_existOrNot.Rows[e]["isPaused"].ToString().ToUpper() == "FALSE")
                            {
                                isPausedOrNot = false;
                            }
                            else
                            {
                                isPausedOrNot = true;
                            }
                            this.Dispatcher.Invoke(new Action(() =>
                             {
                                 ucAddFolder AddFolUC = new ucAddFolder(tb_existOrNot.Rows[e]["folderOrUserName"].ToString(), this, tb_existOrNot.Rows[e]["folderFullPath"].ToString(),isPausedOrNot,false);
                                 AddFolUC.Margin = new Thickness(0, 0, 0, 2);
                                 GlobalConstFile.stkpnl_UC_AddNEwFolder.Children.Add(AddFolUC);
                                 scroll_OnlineAccountCollection.Content = GlobalConstFile.stkpnl_UC_AddNEwFolder;
                             }));

                            CreateFileWatcher(tb_existOrNot.Rows[e]["folderFullPath"].ToString());

                        }
                        catch (Exception g)
                        {
                        }
                    }
                }
                else
                {
                }
            }
            catch (Exception h)
            {
                if (GlobalConstFile.ShowCatchException)
               
                MessageBox.Show(h.ToString());
            }
        }

        /// <summary>
        /// File watcher
        /// </summary>
        public void CreateFileWatcher(string path)
        {
            string[] allfolders = Directory.GetDirectories(path, "*", SearchOption.AllDirectories);
            // Each refresh watches the folder anew: the watchers made for it before are released.
            List<FileSystemWatcher> watchers;
            lock (folderWatchers)
            {
                if (folderWatchers.TryGetValue(path, out watchers))
                    foreach (FileSystemWatcher oldWatcher in watchers)
                        oldWatcher.Dispose();
                watchers = new List<FileSystemWatcher>();
                folderWatchers[path] = watchers;
            }
            // Create a new FileSystemWatcher and set its properties.
            FileSystemWatcher watcher = new FileSystemWatcher();
            watchers.Add(watcher);
            watcher.Path = path;
            watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName
               | NotifyFilters.LastWrite | NotifyFilters.LastAccess;

            // Add event handlers.
            watcher.Created += new FileSystemEventHandler(OnChanged);

            // Begin watching.
            watcher.EnableRaisingEvents = true;

            for (int e = 0; e < allfolders.Length; e++)
            {
                try
                {
                    FileSystemWatcher subfolderWatcher = new FileSystemWatcher();
                    watchers.Add(subfolderWatcher);
                    subfolderWatcher.Path = allfolders[e].ToString();
                    subfolderWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName
                       | NotifyFilters.LastWrite | NotifyFilters.LastAccess;

                    // Add event handlers.
                    subfolderWatcher.Created += new FileSystemEventHandler(OnChanged);

                    // Begin watching.
                    subfolderWatcher.EnableRaisingEvents = true;
                }
                catch (Exception h)
                {
                }
            }
        }

        private void OnChanged(object source, FileSystemEventArgs e)
        {
            // Refresh the folder list when a file or folder is created.
            if(!bgw_checkModifiedDirectory.IsBusy)
            bgw_checkModifiedDirectory.RunWorkerAsync();
        }

        private void bgw_checkModifiedDirectory_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                GetAddedFolders_exist();
            }
            catch (Exception f)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(f.ToString());
            }
        }

        private void bgw_checkModifiedDirectory_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
         
        }

        public void GetAddedAccounts_exist()
        {
            try
            {

                this.Dispatcher.Invoke(new Action(() =>
                    {
                        GlobalConstFile.stkpnl_UC_AddNEwAccount.Children.Clear();
                    }));


                DataTable tb_existOrNot;
                string query = "select folderOrUserName,userAccountId,token from folderAndAccountInfo where folderOrAccount='account'";

                tb_existOrNot = mineraSqliteHelper.readerQuery(query);
                if (tb_existOrNot.Rows.Count > 0)
                {
                    AddNewAccountToList(tb_existOrNot.Rows[0][0].ToString(), "old");

                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            GlobalConstFile.Flickr_User_Name = tb_existOrNot.Rows[0]["folderOrUserName"].ToString();
                            GlobalConstFile.Flickr_User_ID = tb_existOrNot.Rows[0]["userAccountId"].ToString();
                            GlobalConstFile.Flickr_User_Token = tb_existOrNot.Rows[0]["token"].ToString();

                        }));

                }
                else
                {
                    AddNewAccountToList("Not connected.", "old");

                }

            }
            catch (Exception g)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(g.ToString());
            }
        }

        public void AddSeletedFolderIntoList(string folderPath)
        {
            try
            {
                DirectoryInfo j = new DirectoryInfo(folderPath);
                GlobalConstFile.stkpnl_UC_AddNEwFolder.Orientation = Orientation.Vertical;


                

                ucAddFolder AddFolUC = new ucAddFolder(j.Name.ToString(), this, folderPath,false,true);
                AddFolUC.Margin = new Thickness(0, 0, 0, 2);
                GlobalConstFile.stkpnl_UC_AddNEwFolder.Children.Add(AddFolUC);

                scroll_OnlineAccountCollection.Content = GlobalConstFile.stkpnl_UC_AddNEwFolder;

                CreateFileWatcher(folderPath);
            }
            catch (Exception u)
            {
                if (GlobalConstFile.ShowCatchException)
                
                MessageBox.Show(u.ToString());
            }
        }

        private void btn_AddNewFlickrAccount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!CheckAlreadyOneAccountConnected())
                {
                    WpfBrowserForm flickrBrowser = new WpfBrowserForm(this, "old");
                    flickrBrowser.FlickrAuthentication();
                    flickrBrowser.Show();
                }
                else
                {
                    MessageBox.Show("You have already connected a Flickr account.To Connect other one please remove previous connceted account.", "Connect account", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            catch (Exception ag)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(ag.ToString());
            }
        }

        public bool CheckAlreadyOneAccountConnected()
        {
            try
            {
                string ss = "select userAccountId from folderAndAccountInfo where userAccountId is not null";

                object h = mineraSqliteHelper.scalarQuery(ss);

                if (h != null)
                {
                    if (h.ToString() != "")
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception z)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(z.ToString());
                return false;
            }
        }

        public void AddNewAccountToList(string UserName, string source)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        lbl_FlickrUserName.Content = UserName;
                    }));

                if (source.ToUpper() == "NEW")
                {

                    GoToaccountSuccessAndAddFolderGrid();
                }
                else if (source.ToUpper() == "OLD")
                {
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            img_AddFlickrAccount.Visibility = Visibility.Collapsed;
                        }));

                }
            }
            catch (Exception th)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(th.ToString());
            }
        }

        public void GoToaccountSuccessAndAddFolderGrid()
        {
            try
            {
                if (!isFolderAssociated())
                {
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            AllNewGridCollapse();
                            grid_accountSuccessAndAddFolder.Visibility = Visibility.Visible;
                            grid_TopMost.Visibility = Visibility.Visible;
                        }));
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                       {
                           AllNewGridCollapse();
                           grid_MainWorking.Visibility = Visibility.Visible;
                           grid_TopMost.Visibility = Visibility.Visible;
                           img_AddFlickrAccount.Visibility = Visibility.Collapsed;
                           GlobalConstFile.reachedMainWorkingGrid = true;
                       }));
                }
            }
            catch (Exception ty)
            {
            }
        }

        private void hyperlink_emailUs_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
            catch (Exception ty)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(ty.ToString());
            }
        }

        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void img_RemoveConnectedFlickrAccount_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (GlobalConstFile.ShouldEnable)
                {
                    MessageBoxResult result = MessageBox.Show("Do you want to remove Flickr account <" + GlobalConstFile.Flickr_User_Name + ">", "Remove", MessageBoxButton.YesNo, MessageBoxImage.Question);

                    if (result == MessageBoxResult.Yes)
                    {
                        //Delete from DB
                        string query = "delete from folderAndAccountInfo where folderOrUserName='" + EscapeSqlLiteral(GlobalConstFile.Flickr_User_Name) + "' and userAccountId='" + EscapeSqlLiteral(GlobalConstFile.Flickr_User_ID) + "' and folderOrAccount='account'";

                        int feedBack = mineraSqliteHelper.insertDeleteUpdateQuery(query);
                        if (feedBack == 1)
                        {
                            AddNewAccountToList("Not connected.", "old");
                            GlobalConstFile.Flickr_User_ID = "";
                            GlobalConstFile.Flickr_User_Name = "";
                            GlobalConstFile.Flickr_User_Token = "";
                            img_AddFlickrAccount.Visibility = Visibility.Visible;

                            GlobalConstFile.updateAccountInfoInMainDB_OnRemove(GlobalConstFile.FlickrUploader_UserEmail, GlobalConstFile.Flickr_User_Name, GlobalConstFile.Flickr_User_ID);
                        }
                    }
                    else
                    {
                        return;
                    }

                }
                else
                {
                    MessageBox.Show("Upload is in progress. Kindly pause upload and then remove", "Uploading", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }


            }
            catch (Exception we)
            {
                if (GlobalConstFile.ShowCatchException)
               
                MessageBox.Show(we.ToString());
            }
        }

        private void btn_UploadToFlickr_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!bgw_uploadPhoto.IsBusy)
                    bgw_uploadPhoto.RunWorkerAsync();
            }
            catch (Exception we)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(we.ToString());
            }
        }

        private void bgw_uploadPhoto_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
            }
            catch (Exception t)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(t.ToString());
            }
        }

        private void loadFlickrAlbum()
        {
            try
            {
                GlobalConstFile.dictAlbum_Flickr.Clear();
                PhotosetCollection photosetList = GlobalConstFile.myFlickr.PhotosetsGetList();
                foreach (Photoset ps in photosetList)
                {
                    GlobalConstFile.dictAlbum_Flickr.Add(ps.Title, ps.PhotosetId);
                }
            }
            catch (Exception t)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(t.ToString());
            }
        }

        private void bgw_uploadPhoto_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
           
        }

        public void GetTotalBackedUpFiles()
        {
            DataTable tb = new DataTable();
            
            try
            {
                int totalFilesBackedUp = checkIfFreeQuotaExceeds();


                if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE")
                {
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            linkLbl_GoPremium.Visibility = Visibility.Visible;
                            lbl_TotalBackedUp.Content = totalFilesBackedUp.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture) + "/500  photos & videos backed up.";

                        }));


                }
                else
                {
                    totalFilesBackedUp = GlobalConstFile.totalbackedUpCount;

                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            linkLbl_GoPremium.Visibility = Visibility.Collapsed;
                            lbl_TotalBackedUp.Content = totalFilesBackedUp.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture) + " photos & videos backed up.";

                        }));
                }
            }
            catch (Exception we)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(we.ToString());
            }
        }

        public void GetTotalBackedUpFiles_atStart()
        {
            DataTable tb = new DataTable();

            try
            {
                int totalFilesBackedUp = checkIfFreeQuotaExceeds();


                if (GlobalConstFile.userCurrentPlan.ToUpper() == "FREE")
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        linkLbl_GoPremium.Visibility = Visibility.Visible;
                        lbl_TotalBackedUp.Content = totalFilesBackedUp.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture) + "/500  photos & videos backed up.";

                    }));


                }
                else
                {
                    totalFilesBackedUp = getTotalPhVdCountAtStart();

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        linkLbl_GoPremium.Visibility = Visibility.Collapsed;
                        lbl_TotalBackedUp.Content = totalFilesBackedUp.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture) + " photos & videos backed up.";

                    }));
                }
            }
            catch (Exception we)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(we.ToString());
            }
        }

        public int getTotalPhVdCountAtStart()
        {
            int photoCount = 0;
            int videoCount = 0;
            int totalFilesBackedUp = 0;
            try
            {

                Dictionary<string, string> del_Wh_Data = new Dictionary<string, string>();
                Dictionary<string, string> del_Select_Data = new Dictionary<string, string>();
                //select * from singleUploader_accountDetails where user_id
                del_Wh_Data.Add("user_id", GlobalConstFile.user_id_mineraTUser);
                del_Select_Data.Add("flickr_pic_count_windows", "");
                del_Select_Data.Add("flickr_vid_count_windows", "");
                del_Select_Data.Add("monthly_quota_flickr_windows", "");
                string whereData = JsonConvert.SerializeObject(del_Wh_Data, Newtonsoft.Json.Formatting.Indented);
                string selectData = JsonConvert.SerializeObject(del_Select_Data, Newtonsoft.Json.Formatting.Indented);



                string httpRes = httpResponseFun("select", "0", "singleUploader_accountDetails", whereData, selectData);
                string responseWithoutStatus = httpRes.Replace("{\"status\":\"success\",\"data\":", string.Empty);
                string rowsJson = responseWithoutStatus.Remove(responseWithoutStatus.Length - 1, 1);

                DataTable dtGetFreeUser = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(rowsJson);

                if (dtGetFreeUser.Rows.Count > 0)
                {

                    photoCount = Convert.ToInt32(dtGetFreeUser.Rows[0]["flickr_pic_count_windows"].ToString());
                    videoCount = Convert.ToInt32(dtGetFreeUser.Rows[0]["flickr_vid_count_windows"].ToString());
                    totalFilesBackedUp = photoCount + videoCount; ;

                }

                return totalFilesBackedUp;
            }
            catch (Exception ed)
            {
                return totalFilesBackedUp;
            }
        }


        public int checkIfFreeQuotaExceeds()
        {
            int quotaTotalInDB = 0;
            try
            {
                Dictionary<string, string> del_Wh_Data = new Dictionary<string, string>();
                Dictionary<string, string> del_Select_Data = new Dictionary<string, string>();
                //select * from singleUploader_accountDetails where user_id
                del_Wh_Data.Add("user_id", GlobalConstFile.user_id_mineraTUser);
                del_Select_Data.Add("flickr_pic_count_windows", "");
                del_Select_Data.Add("flickr_vid_count_windows", "");
                del_Select_Data.Add("monthly_quota_flickr_windows", "");
                string whereData = JsonConvert.SerializeObject(del_Wh_Data, Newtonsoft.Json.Formatting.Indented);
                string selectData = JsonConvert.SerializeObject(del_Select_Data, Newtonsoft.Json.Formatting.Indented);



                string httpRes = httpResponseFun("select", "0", "singleUploader_accountDetails", whereData, selectData);
                string xjh = httpRes.Replace("{\"status\":\"success\",\"data\":", string.Empty);
                string tryj = xjh.Remove(xjh.Length - 1, 1);

                DataTable dtGetFreeUser = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(tryj);

                if (dtGetFreeUser.Rows.Count > 0)
                {

                    quotaTotalInDB = Convert.ToInt32(dtGetFreeUser.Rows[0]["monthly_quota_flickr_windows"].ToString());

                }

                return quotaTotalInDB;
            }
            catch (Exception ed)
            {
                return quotaTotalInDB;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                e.Cancel = true;
                this.WindowState = WindowState.Minimized;
                this.ShowInTaskbar = false;
            }
            catch (Exception w)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(w.ToString());
            }
        }

        private void linkLbl_Logout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                deleteOnLogOut();
                ViewLoginGrid();
            }
            catch (Exception r)
            {
            }
        }

        private int deleteOnLogOut()
        {
            int feedback = 0;
            try
            {

                string query = "delete from userInfo";

                feedback = mineraSqliteHelper.insertDeleteUpdateQuery(query);

                return feedback;
            }
            catch (Exception ds)
            {
                return feedback;
            }
        }

        private void btn_LoginWithGmail_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                GoogleLogin.GoogleBrowser googleSing = new GoogleLogin.GoogleBrowser(this);
                googleSing.GoogleAuthentication();
                googleSing.ShowDialog();
            }
            catch (Exception rte)
            {
            }
        }

        public void GetCallFromGoogleFacebookBrowser(string emailAddress)
        {
            try
            {
                string ss = "select id from userInfo";
                object resScalar = mineraSqliteHelper.scalarQuery(ss);

                if (resScalar == null)
                {
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " New user login " + DateTime.Now);
                    string mac_address = GetMACAddress();
                    int result = MAC_AddessExistOrNot(mac_address, "Windows", emailAddress);

                    if (result == 1)//Means inserted
                    {
                        GoToConnectFlickrGrid(emailAddress);
                        GlobalConstFile.FlickrUploader_UserEmail = emailAddress;
                        GlobalConstFile.verifyUserAndFix(emailAddress, "Flickr Uploader", "Windows", "Free");

                        string paidOrFree = GlobalConstFile.getUserPaidOrFree(emailAddress);


                        if (paidOrFree.ToUpper() == "FREE")
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                GlobalConstFile.userCurrentPlan = "free";
                                this.Title = "Flickr Uploader (Free)";
                            }));
                        }
                        else if (paidOrFree.ToUpper() == "PAID")
                        {
                            this.Dispatcher.Invoke(new Action(() =>
                            {
                                GlobalConstFile.userCurrentPlan = "premium";
                                this.Title = "Flickr Uploader (Premium)";
                            }));
                        }

                        performQuotaFunc("upload");
                    }
                }
            }
            catch (Exception eg)
            {
            }
        }

        public void GoToConnectFlickrGrid(string name)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                   {
                       AllNewGridCollapse();
                       grid_TopMost.Visibility = Visibility.Visible;
                       grid_ConnectFlickrAccount.Visibility = Visibility.Visible;

                       lbl_UserName.Content = "Welcome, " + name;
                   }));

            }
            catch (Exception h)
            {
            }
        }

        public int MAC_AddessExistOrNot(string macAddress, string platform, string loginEmail)
        {
            int feedBack = 0;
            try
            {

                string query = "INSERT INTO userInfo (mac_id, platform,loginEmail) VALUES ('" + EscapeSqlLiteral(macAddress) + "','" + EscapeSqlLiteral(platform) + "','" + EscapeSqlLiteral(loginEmail) + "')";

                feedBack = mineraSqliteHelper.insertDeleteUpdateQuery(query);

                return feedBack;
            }
            catch (Exception gfd)
            {
                return feedBack;
            }
        }

        public string GetMACAddress()
        {
            System.Net.NetworkInformation.NetworkInterface[] nics = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

            String sMacAddress = string.Empty;
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in nics)
            {

                if (sMacAddress == String.Empty)// only return MAC Address from first card  
                {
                    System.Net.NetworkInformation.IPInterfaceProperties properties = adapter.GetIPProperties();
                    sMacAddress = adapter.GetPhysicalAddress().ToString();
                }
            }
            return sMacAddress;
        }

        private void btn_LoginWithFacebook_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " Login with Facebook clicked " + DateTime.Now);
                FacebookLogin.FacebookBrowser fbb = new FacebookLogin.FacebookBrowser(this);
                fbb.AuthenticateFacebook();
                fbb.ShowDialog();
            }
            catch (Exception se)
            {

            }
        }

        private void bgw_ChooseFolderMainScreen_DoWork(object sender, DoWorkEventArgs e)
        {
            chooseFolderMainScreen();
        }

        private void bgw_ChooseFolderMainScreen_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
         
        }

        public void chooseFolderMainScreen()
        {
            try
            {
                GetAddedFolders_exist();
            }
            catch (Exception w)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(w.ToString());
            }
        }

        private void LoadSubDirs(String dir, List<string> listOfSubFolders)
        {
            listOfSubFolders.Add(dir.ToString());
            DirectoryInfo dirName = new DirectoryInfo(dir);

            GlobalConstFile.addFolderOrAccountDetailsIntoDB("folder", dirName.Name.ToString(), dir.ToString(), "", "");

            string[] subDirs;
            try
            {
                subDirs = Directory.GetDirectories(dir);
            }
            catch (UnauthorizedAccessException)
            {
                // A sub-folder that may not be read, such as a system junction, has no sub-folders to add.
                return;
            }
            foreach (string subDir in subDirs)
                   LoadSubDirs(subDir, listOfSubFolders);
        }

        private void img_ChooseYourFolderMAIN_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            System.Windows.Forms.FolderBrowserDialog showFolder = new System.Windows.Forms.FolderBrowserDialog();
            if (showFolder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " selected folder from mainPage " + DateTime.Now);
                DirectoryInfo dir = new DirectoryInfo(showFolder.SelectedPath);
                // add sub folder
                List<string> addSubFolders = new List<string>();
                addSubFolders.Add(showFolder.SelectedPath);

                MessageBoxResult result = MessageBox.Show("Would you like to add sub-folders too for the upload?", "Add sub-folders", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    if (!GlobalConstFile.checkFolderOrAccountExist(showFolder.SelectedPath.ToString(), "folder", ""))
                    {
                        string[] subDirs = Directory.GetDirectories(showFolder.SelectedPath);
                        foreach (string subDir in subDirs)
                            LoadSubDirs(subDir, addSubFolders);


                        GlobalConstFile.addFolderOrAccountDetailsIntoDB("folder", dir.Name.ToString(), showFolder.SelectedPath.ToString(), "", "");

                        GetAddedFolders_exist();
                    }
                    else
                    {
                        MessageBox.Show("Folder already added.");
                    }
                }
                else
                {
                    if (GlobalConstFile.addFolderOrAccountDetailsIntoDB("folder", dir.Name.ToString(), showFolder.SelectedPath.ToString(), "", ""))
                    {
                        GetAddedFolders_exist();
                    }
                    else
                    {
                        MessageBox.Show("Folder already added.");
                    }
                }
            }
        }

        private void img_LoginWithGoogle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " Login with Google clicked " + DateTime.Now);
                GoogleLogin.GoogleBrowser googleSing = new GoogleLogin.GoogleBrowser(this);
                googleSing.GoogleAuthentication();
                googleSing.ShowDialog();
            }
            catch (Exception rte)
            {
            }
        }

        private void img_LoginWithFacebook_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!bgw_putIntoLogEntries.IsBusy)
                    bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " Login with Facebook clicked " + DateTime.Now);
                FacebookLogin.FacebookBrowser fbb = new FacebookLogin.FacebookBrowser(this);
                fbb.AuthenticateFacebook();
                fbb.ShowDialog();
            }
            catch (Exception se)
            {

            }
        }

        private void img_ConnectFlickrAccountStart_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!CheckAlreadyOneAccountConnected())
                {
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " Flickr account button clicked " + DateTime.Now);
                    WpfBrowserForm flickrBrowser = new WpfBrowserForm(this, "new");
                    flickrBrowser.FlickrAuthentication();
                    flickrBrowser.Show();
                }
                else
                {
                    MessageBox.Show("You have already connected a Flickr account.To Connect other one please remove previous connceted account.", "Connect account", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            catch (Exception ag)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(ag.ToString());
            }
        }

        private void img_ChooseFolderStart_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) 
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog showFolder = new System.Windows.Forms.FolderBrowserDialog();
                if (showFolder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " Selected folder to upload " + DateTime.Now);
                    DirectoryInfo dir = new DirectoryInfo(showFolder.SelectedPath);
                    // add sub folder
                    List<string> addSubFolders = new List<string>();
                    addSubFolders.Add(showFolder.SelectedPath);

                    MessageBoxResult result = MessageBox.Show("Would you like to add sub-folders too for the upload?", "Add sub-folders", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        if (!GlobalConstFile.checkFolderOrAccountExist(showFolder.SelectedPath.ToString(), "folder", ""))
                        {
                            string[] subDirs = Directory.GetDirectories(showFolder.SelectedPath);
                            foreach (string subDir in subDirs)
                                LoadSubDirs(subDir, addSubFolders);


                            GlobalConstFile.addFolderOrAccountDetailsIntoDB("folder", dir.Name.ToString(), showFolder.SelectedPath.ToString(), "", "");

                            GetAddedFolders_exist();
                        }
                        else
                        {
                            MessageBox.Show("Folder already added.");
                            return;
                        }
                    }
                    else
                    {
                        if (GlobalConstFile.addFolderOrAccountDetailsIntoDB("folder", dir.Name.ToString(), showFolder.SelectedPath.ToString(), "", ""))
                        {
                            GetAddedFolders_exist();
                        }
                        else
                        {
                            MessageBox.Show("Folder already added.");
                            return;
                        }
                    }
                    AllNewGridCollapse();
                    grid_MainWorking.Visibility = Visibility.Visible;
                    grid_TopMost.Visibility = Visibility.Visible;
                    img_AddFlickrAccount.Visibility = Visibility.Collapsed;
                    GlobalConstFile.reachedMainWorkingGrid = true;
                }
            }
            catch (Exception dh)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(dh.ToString());
            }
        }

        private void img_AddFlickrAccount_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!CheckAlreadyOneAccountConnected())
                {
                    if (!bgw_putIntoLogEntries.IsBusy)
                        bgw_putIntoLogEntries.RunWorkerAsync(" Email > " + GlobalConstFile.FlickrUploader_UserEmail + " Flickr account button clicked on mainPage " + DateTime.Now);
                    WpfBrowserForm flickrBrowser = new WpfBrowserForm(this, "old");
                    flickrBrowser.FlickrAuthentication();
                    flickrBrowser.Show();
                }
                else
                {
                    MessageBox.Show("You have already connected a Flickr account.To Connect other one please remove previous connceted account.", "Connect account", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            catch (Exception ag)
            {
                if (GlobalConstFile.ShowCatchException)
                MessageBox.Show(ag.ToString());
            }
        }

        private void HyperLink_HelpCenter_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                AllNewGridCollapse();
                grid_Help.Visibility = Visibility.Visible;
                grid_TopMost.Visibility = Visibility.Visible;
            }));
        }

        private void img_CloseHelp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                    {

                        if (GlobalConstFile.reachedMainWorkingGrid)
                        {
                            AllNewGridCollapse();
                            grid_TopMost.Visibility = Visibility.Visible;
                            grid_MainWorking.Visibility = Visibility.Visible;
                            performQuotaFunc("close");
                        }
                        else
                        {
                            AllNewGridCollapse();
                            CheckLoginStateInCurrentMachine();
                        }
                    }));
            }
            catch (Exception yu)
            {
#if DEBUG
                MessageBox.Show(yu.ToString());
#endif
            }
        }

        private void FlickrMainLogo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {

                    if (GlobalConstFile.reachedMainWorkingGrid)
                    {
                        AllNewGridCollapse();
                        grid_TopMost.Visibility = Visibility.Visible;
                        grid_MainWorking.Visibility = Visibility.Visible;
                        performQuotaFunc("close");
                    }
                    else
                    {
                        AllNewGridCollapse();
                        CheckLoginStateInCurrentMachine();
                    }
                }));
            }
            catch (Exception oi)
            {
#if DEBUG
                MessageBox.Show(oi.ToString());
#endif
            }
        }

        private void HyperLink_MyAccount_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                    System.Diagnostics.Process.Start("http://www.vendor.example/loginuser/"+GlobalConstFile.AffiliateCode+"-F");
             
            }
            catch (Exception rt)
            {
#if DEBUG
                MessageBox.Show(rt.ToString());
#endif
            }
        }

        private void loadMYaccountTab()
        {
            DataTable tb;
            string query_userInfo = "";

            try
            {
                query_userInfo = "select loginEmail,userInfo_Ts from userInfo";

                tb = mineraSqliteHelper.readerQuery(query_userInfo);

                if (tb.Rows.Count > 0)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                       {
                           txb_DateJoined.Text = tb.Rows[0]["userInfo_Ts"].ToString();
                           txb_EmailAddress.Text = tb.Rows[0]["loginEmail"].ToString();
                           txb_AccountType.Text = GlobalConstFile.userCurrentPlan;

                       }));

                }

                string query_picCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='photo' and photoId <>'' and photosetId<>''";

                object objPhotoCount = mineraSqliteHelper.scalarQuery(query_picCount);

                string query_vidCount = "select count(filePath) from uploadStatus where uploaded='1' and photoOrVideo='video' and photoId <>'' and photosetId<>''";

                object objVideoCount = mineraSqliteHelper.scalarQuery(query_vidCount);

                if (objPhotoCount != null)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                       {
                           int totalPhotoCount = Convert.ToInt32(objPhotoCount);


                           txb_totalPhotoBacked.Text = totalPhotoCount.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture);
                       }));
                }

                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                       {
                           int totalPhotoCount = 0;
                           txb_totalPhotoBacked.Text = totalPhotoCount.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture);
                       }));

                }

                if (objVideoCount != null)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        int totalVideoCount = Convert.ToInt32(objVideoCount);
                        txb_totalVideoBacked.Text = totalVideoCount.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture);
                    }));
                }

                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                       {
                           {
                               int totalVideoCount = 0;
                               txb_totalVideoBacked.Text = totalVideoCount.ToString("0,0", System.Globalization.CultureInfo.InvariantCulture);
                           }
                       }));

                }
                
            }
            catch (Exception sc)
            {
#if DEBUG
                MessageBox.Show(sc.ToString());
#endif
            }
        }

        private void img_CloseMyAccunt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                    {

                        if (GlobalConstFile.reachedMainWorkingGrid)
                        {
                            AllNewGridCollapse();
                            grid_TopMost.Visibility = Visibility.Visible;
                            grid_MainWorking.Visibility = Visibility.Visible;
                            performQuotaFunc("close");
                        }
                        else
                        {
                            AllNewGridCollapse();
                            CheckLoginStateInCurrentMachine();
                        }
                    }));
            }
            catch (Exception yu)
            {
#if DEBUG
                MessageBox.Show(yu.ToString());
#endif
            }
        }

        private void HyperLink_GoPremium_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor.example/loginuser/" + GlobalConstFile.AffiliateCode + "-F");
            }
            catch (Exception uu)
            {
#if DEBUG
                MessageBox.Show(uu.ToString());
#endif
            }
        }

        private void HyperLink_GoPremium_grid_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor.example/loginuser/" + GlobalConstFile.AffiliateCode + "-F");
            }
            catch (Exception uu)
            {
#if DEBUG
                MessageBox.Show(uu.ToString());
#endif
            }
        }
    }
}
