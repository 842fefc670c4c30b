/*
 * Keeps the uploader's process-wide state in static fields and sends its storage through two
 * paths. One is a local SQLite file, queried with hand-built SQL through mineraSqliteHelper for
 * MAC, folder and account rows. The other is a remote JSON API that httpResponseFun reaches with a
 * form-encoded POST of op, ml, tb, data and wh fields. Remote reads serialize two dictionaries to
 * JSON, post them as a select, strip the success envelope off the reply and load the remaining
 * array into a DataTable whose first row is the only one used; remote writes go through
 * updateDatabase. Several methods leave their results in shared statics such as AffiliateCode,
 * user_id_mineraTUser, totalbackedUpCount and the per-service totals, so code reading those fields
 * must call the producing method first. Remote failures are caught and swallowed, so callers see
 * "" or 0 or null rather than exceptions.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SQLite;
using FlickrNet;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using System.Web;
using System.Net.Mail;

namespace FlickrUploader
{
    /// <summary>
    /// Every member is static, so this state is shared by all callers in the process, and the
    /// static field initializers run in textual order the first time the class is touched.
    /// </summary>
    public class GlobalConstFile
    {
        /// <summary>
        /// Every call through httpResponseFun posts here, so changing this value redirects all
        /// remote selects, updates, inserts and registrations at once.
        /// </summary>
        public static string mineraEndpoint = "https://api.photobackup.example/json_api.php";

        /// <summary>
        /// Sent verbatim as the first pair of the POST body, so it must already be in name=value
        /// form with no leading ampersand; every other field is appended after it with "&amp;".
        /// </summary>
        public static string mineraKey = "key=YOUR_API_KEY";

        public static int freeUserQuota = 500;

        /// <summary>
        /// Overwritten from the first matching remote user row by verifyUserAndFix and
        /// getUserIdOfEmail; left unchanged when a lookup finds no row or fails.
        /// </summary>
        public static string AffiliateCode = "";

        /// <summary>
        /// Holds the remote loginId for the current user once a lookup succeeds.
        /// getFlickrSmugmugOrganizerCount filters on it, while the two count-update methods take a
        /// parameter of the same name that hides this field.
        /// </summary>
        public static string user_id_mineraTUser = "";

        public static bool informedUser = false;
        
        public static string[] directoriesArrayInGlobal;

        public static bool ShouldEnable = false;

        /// <summary>
        /// Builds the database path under the roaming application-data folder. The DirectoryInfo is
        /// used only for its FullName, so neither the folder nor the file is created here, and the
        /// path is returned even if neither exists.
        /// </summary>
        public static string flickrUploaderAppDataFolderFileNameDb()
	 	{
            DirectoryInfo dirAppDataRoaming = new DirectoryInfo(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Example Labs\\FlickrUploader"));

            return (dirAppDataRoaming.FullName + "\\flickrUploader.sqlite");
        }

        public static  int countFoldersForScreenShot = 0;

        public static bool reachedMainWorkingGrid = false;

        public static bool ShowCatchException = false;

        public static string userCurrentPlan = "";

        public static string GoogleEmail = "";

        public static string FacebookEmail = "";

        public static string FlickrUploader_UserEmail = "";

        /// <summary>
        /// Created non-signaled, so any WaitOne on it blocks until some caller calls Set.
        /// </summary>
        public static ManualResetEvent _busy_global = new ManualResetEvent(false);

        /// <summary>
        /// Read by the myFlickr initializer further down. Static fields initialize in textual
        /// order, so these two must stay declared above that field or the client would be built
        /// with nulls.
        /// </summary>
        public static string flickr_ApiKey = "YOUR_FLICKR_API_KEY";

        public static string flickr_SharedSecret = "YOUR_FLICKR_SHARED_SECRET";


        //----------------------------------mac address-----------------------------

        public static string GetMACAddress()
        {
            // Returns the address of the first adapter, in enumeration order, whose physical
            // address is non-empty; an adapter reporting no address leaves the string empty and
            // the loop tries the next. PhysicalAddress.ToString gives bare hex digits with no
            // separators, so the result looks like 0A1B2C3D4E5F, and it is "" when no adapter has
            // an address.
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            String sMacAddress = string.Empty;
            foreach (NetworkInterface adapter in nics)
            {
                if (sMacAddress == string.Empty)// only return MAC Address from first card  
                {
                    IPInterfaceProperties properties = adapter.GetIPProperties();
                    sMacAddress = adapter.GetPhysicalAddress().ToString();
                }
            }
            return sMacAddress;
        }


        /// <summary>
        /// Registers this machine's MAC in userInfo only if no row has it yet. Returns 0 when the
        /// row already exists or when anything throws, otherwise whatever insertDeleteUpdateQuery
        /// reports for the insert.
        /// </summary>
        public static int MAC_AddessExistOrNot(string macAddress)
        {
            int ret = 0;
            try
            {
                // Quotes inside the value are doubled before splicing, so an input of a'b becomes
                // the literal 'a''b' in the WHERE clause.
                string selectCommand = "select mac_id from userInfo where mac_id='" + escapeSqlValue(macAddress) + "'";
                object existsOrNot = mineraSqliteHelper.scalarQuery(selectCommand);
                if (existsOrNot == null)
                {
                    // The platform column is fixed to 'Windows' for every row this method writes.
                    string insertCommand = "INSERT INTO userInfo (mac_id,platform) VALUES ('" + escapeSqlValue(macAddress) + "', 'Windows')";
                    ret = mineraSqliteHelper.insertDeleteUpdateQuery(insertCommand);
                }
                return ret;
            }
            catch (Exception e1)
            {
                return ret;
            }
        }

        //----------------------------------mac address ends-----------------------------

        public static List<string> listOfFilesToUpload = new List<string>();


        public static Dictionary<string, string> dictAlbum_Flickr = new Dictionary<string, string>();

        public static int getTotalFilesQueuedForUpload = 0;


   
        public static string Flickr_User_Name = "";
        public static string Flickr_User_ID = "";
        public static string Flickr_User_Token = "";


        /// <summary>
        /// WPF controls are bound to the thread that creates them and need an STA thread. The class
        /// must therefore first be touched on an STA thread, normally the UI thread, and these
        /// panels can only be used from that thread afterwards.
        /// </summary>
        public static StackPanel stkpnl_UC_AddNEwAccount = new StackPanel();
        public static StackPanel stkpnl_UC_AddNEwFolder = new StackPanel();
 
        public static string albumDescripton = "Album created by Flickr Uploader";
        public static string photoDescripton = "Photo uploaded by Flickr Uploader";     
        public static string photoTag = "";

  #region Used Globally
        
        /// <summary>
        /// Only a connection object holding a connection string; it is not opened here, and the
        /// database path is computed once, when the class initializes.
        /// </summary>
        public static SQLiteConnection conForInsert = new SQLiteConnection("data source=" + flickrUploaderAppDataFolderFileNameDb());

        /// <summary>
        /// Built once at class initialization from the key and secret above, so every user of
        /// myFlickr shares this single client instance.
        /// </summary>
        public static Flickr myFlickr = new Flickr(flickr_ApiKey, flickr_SharedSecret);

        /// <summary>
        /// Turns null into an empty string and doubles each single quote, so it's is spliced as
        /// 'it''s' and a null value becomes ''.
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Returns true once an insert has been attempted without throwing, whatever count
        /// insertDeleteUpdateQuery returns. Returns false when checkFolderOrAccountExist finds a
        /// duplicate or when any step throws. An empty accountUser_id selects the folder-style
        /// insert that omits userAccountId and token.
        /// </summary>
        public static bool addFolderOrAccountDetailsIntoDB(string folderOrAccount, string folderOrUserName, string folderPath, string accountUser_id, string token)
        {
            string insertCommand = "";
            int result = 0;
            try
            {
                // The duplicate test depends on folderOrAccount: folder rows are matched by path
                // only and account rows by userAccountId only, so the same folder path is never
                // stored twice even under different names.
                if (!checkFolderOrAccountExist(folderPath, folderOrAccount, accountUser_id))
                {
                    if (accountUser_id == "")
                    {
                        // This branch applies Replace directly rather than escapeSqlValue, so a
                        // null folderOrUserName or folderPath throws here and the method returns
                        // false.
                        insertCommand = "INSERT INTO folderAndAccountInfo (folderOrAccount, folderOrUserName,folderFullPath) VALUES ('" + escapeSqlValue(folderOrAccount) + "','" + folderOrUserName.Replace("'", "''") + "','" + folderPath.Replace("'", "''") + "')";
                    }
                    else
                    {
                        insertCommand = "INSERT INTO folderAndAccountInfo (folderOrAccount, folderOrUserName,folderFullPath,userAccountId,token) VALUES ('" + escapeSqlValue(folderOrAccount) + "','" + escapeSqlValue(folderOrUserName) + "','" + escapeSqlValue(folderPath) + "','" + escapeSqlValue(accountUser_id) + "','" + escapeSqlValue(token) + "')";
                    }
                    result = mineraSqliteHelper.insertDeleteUpdateQuery(insertCommand);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e1)
            {
                return false;
            }
        }



        /// <summary>
        /// Compares folderOrAccount case-insensitively. Any value other than folder or account runs
        /// no query and reports false, as do a null type string, a null folderPath in the folder
        /// case and any query exception. A non-null scalar result means at least one row matched.
        /// </summary>
        public static bool checkFolderOrAccountExist(string folderPath, string folderOrAccount, string accountUserId)
        {
            try
            {
                object existsOrNot = null;
                if (folderOrAccount.ToUpper() == "FOLDER")
                {
                    string selectCommand = "select folderFullPath from folderAndAccountInfo where folderFullPath='" + folderPath.Replace("'", "''") + "'";
                    existsOrNot = mineraSqliteHelper.scalarQuery(selectCommand);
                }
                else if (folderOrAccount.ToUpper() == "ACCOUNT")
                {
                    string selectCommand = "select userAccountId from folderAndAccountInfo where userAccountId='" + escapeSqlValue(accountUserId) + "'";
                    existsOrNot = mineraSqliteHelper.scalarQuery(selectCommand);
                }
                if (existsOrNot == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e1)
            {
                return false;
            }
        }


        /// <summary>
        /// Looks the user up in pic_mineraTUser by email. On a hit it copies affiliateCode and
        /// loginId into the statics, marks the user as a Windows uploader user, then checks
        /// singleUploader_accountDetails by user_id and creates that row only if none exists. On a
        /// miss it registers the user, and registration also creates the account row. appName,
        /// platform and plan are only handed on to registration, and every failure is swallowed.
        /// </summary>
        public static void verifyUserAndFix(string email,string appName,string platform,string plan)
        {
            try
            {
                Dictionary<string, string> where = new Dictionary<string, string>();

                Dictionary<string, string> data = new Dictionary<string, string>();


                where.Add("loginEmail", email);

                // For a select, the keys of this dictionary name the columns to return and the
                // empty values are placeholders; the code below reads exactly these two columns
                // back.
                data.Add("loginId", "");

                data.Add("affiliateCode", "");

                string dataToBeUpdated = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);

                string whereData = JsonConvert.SerializeObject(where, Newtonsoft.Json.Formatting.Indented);

                // httpResponseFun takes the where JSON before the column JSON, so the columns go
                // out as the data field and the filter as wh.
                string httpResponse = httpResponseFun("select", "0", "pic_mineraTUser", whereData, dataToBeUpdated);

                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                // Unwraps the reply: a body such as {"status":"success","data":[{"loginId":"7"}]}
                // loses its prefix to become [{"loginId":"7"}]} and then its last character to
                // become [{"loginId":"7"}]. Any other status leaves the prefix in place, so
                // deserialization throws; an empty body from a failed request makes Remove throw
                // because the length is zero. Both cases end in the catch.
                string httpResponse1 = httpResponse.Replace("{\"status\":\"success\",\"data\":", string.Empty);
                string httpResponse2 = httpResponse1.Remove(httpResponse1.Length - 1, 1);

                // Json.NET builds the DataTable columns from the properties of the objects in the
                // array.
                DataTable dtDBResult = JsonConvert.DeserializeObject<DataTable>(httpResponse2, settings);

                // Only row 0 is read; if several rows match one email, the rest are ignored.
                if (dtDBResult.Rows.Count > 0)
                {

                    AffiliateCode = dtDBResult.Rows[0]["affiliateCode"].ToString();
                    user_id_mineraTUser = dtDBResult.Rows[0]["loginId"].ToString();

                    //as the user already exists, we need to update flickr_UPloader_windows =1 
                    updateExistingUserInMainDB(email);

                    //checking whether the user having a record in accountDetails

                    Dictionary<string, string> whereAccount = new Dictionary<string, string>();

                    Dictionary<string, string> dataAccount = new Dictionary<string, string>();

                    whereAccount.Add("user_id", dtDBResult.Rows[0]["loginId"].ToString());
                    dataAccount.Add("id", "");

                    // After constructing your where clause
                    string whereDataAccount = JsonConvert.SerializeObject(whereAccount, Newtonsoft.Json.Formatting.Indented);

                    // After constructing your data to be inserted
                    string dataToBeInsertedAccount = JsonConvert.SerializeObject(dataAccount, Newtonsoft.Json.Formatting.Indented);

                    // Same select pattern against the account table. Only the presence of a row
                    // matters here, so just the id column is requested.
                    string httpResponseAccount = httpResponseFun("select", "0", "singleUploader_accountDetails", whereDataAccount, dataToBeInsertedAccount);

                    string httpResponseAccount1 = httpResponseAccount.Replace("{\"status\":\"success\",\"data\":", string.Empty);
                    string httpResponseAccount2 = httpResponseAccount1.Remove(httpResponseAccount1.Length - 1, 1);

                    DataTable dtUploaderAccount = JsonConvert.DeserializeObject<DataTable>(httpResponseAccount2, settings);

                    if (dtUploaderAccount.Rows.Count == 0)
                    {
                        //user not there in the singleUploader_accountDetails table, now insert him
                        insertNewUserIntoDB_AccountTable(email);
                    }
                }
                else
                {
                    // A zero-row result means there is no user record for this email, so
                    // registration runs instead.
                    insertNewUserIntoDB_UserTable(email, appName, platform, plan);
                }
            }
            catch (Exception e1)
            {
            }
        }


        /// <summary>
        /// Sets flickrUploader_windows to "1" on the user row matched by email. The parsed reply
        /// from updateDatabase is kept in a local and never examined, so a failed update goes
        /// unnoticed.
        /// </summary>
        public static void updateExistingUserInMainDB(string loginEmail)
        {
            try
            {
                Dictionary<string, string> where = new Dictionary<string, string>();

                Dictionary<string, string> data = new Dictionary<string, string>();

                where.Add("loginEmail", loginEmail);

                data.Add("flickrUploader_windows", "1");

                JObject returnJobject = updateDatabase(where, data, "pic_mineraTUser");
            }
            catch (Exception e1)
            {
            }
        }



        /// <summary>
        /// Sends a register request to pic_mineraTUser, then creates the account row without
        /// checking the reply. The argument order matters: the field dictionary named where goes in
        /// the selectData position. The email, flag, affiliate code and password therefore travel
        /// as the data field, while the empty dictionary's "{}" goes out as wh.
        /// </summary>
        public static void insertNewUserIntoDB_UserTable(string loginEmail,string appName, string platform,string plan)
        {
            try
            {
                Dictionary<string, string> where = new Dictionary<string, string>();

                Dictionary<string, string> data = new Dictionary<string, string>();

                where.Add("loginEmail", loginEmail);

                where.Add("flickrUploader_windows", "1");
                where.Add("affiliateCode", createAffiliateCode());
                // Sign-in is through Google or Facebook; the account's password is a random one.
                where.Add("password", Guid.NewGuid().ToString("N"));

                string whereData = JsonConvert.SerializeObject(where, Newtonsoft.Json.Formatting.Indented);

                string dataToBeUpdated = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);

                string httpResponse = httpResponseFun("register", "0", "pic_mineraTUser", dataToBeUpdated, whereData);

                // Runs even if registration failed. In that case the lookup inside finds no row
                // and no account row is inserted.
                insertNewUserIntoDB_AccountTable(loginEmail);
            }
            catch (Exception e1)
            {
            }
        }




        /// <summary>
        /// Whatever its parameter name, returnUserId is used as the login email. The method
        /// resolves that email to a loginId, inserts a singleUploader_accountDetails row whose
        /// user_id is that loginId, then calls getUserIdOfEmail to refresh AffiliateCode and
        /// user_id_mineraTUser. Nothing is inserted when the email has no user row.
        /// </summary>
        public static void insertNewUserIntoDB_AccountTable(string returnUserId)
        {

            try
            {
                //inserting for accnt details

                Dictionary<string, string> whereAccnt = new Dictionary<string, string>();

                Dictionary<string, string> dataAccnt = new Dictionary<string, string>();

                whereAccnt.Add("loginEmail", returnUserId);
                dataAccnt.Add("loginId", "");

                //Json encoding both the data clause

                string whereDataAccnt = JsonConvert.SerializeObject(whereAccnt, Newtonsoft.Json.Formatting.Indented);

                string dataToBeUpdatedAccnt = JsonConvert.SerializeObject(dataAccnt, Newtonsoft.Json.Formatting.Indented);

                string httpResponseAccnt = httpResponseFun("select", "0", "pic_mineraTUser", whereDataAccnt, dataToBeUpdatedAccnt);

                string httpResponse1 = httpResponseAccnt.Replace("{\"status\":\"success\",\"data\":", string.Empty);
                string httpResponse2 = httpResponse1.Remove(httpResponse1.Length - 1, 1);

                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                DataTable dtDBResult = JsonConvert.DeserializeObject<DataTable>(httpResponse2, settings);

                if (dtDBResult.Rows.Count > 0)
                {
                    Dictionary<string, string> where = new Dictionary<string, string>();

                    Dictionary<string, string> data = new Dictionary<string, string>();

                    where.Add("user_id", dtDBResult.Rows[0]["loginId"].ToString());

                    string whereData = JsonConvert.SerializeObject(where, Newtonsoft.Json.Formatting.Indented);

                    string dataToBeUpdated = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);


                    // Uses the same swapped order as registration: the user_id dictionary travels
                    // as the data field of the insert, and the empty dictionary's "{}" is sent as
                    // wh.
                    string httpResponse = httpResponseFun("insert", "0", "singleUploader_accountDetails", dataToBeUpdated, whereData);

                    // The return value is discarded; the call is made only for its effect on the
                    // static fields.
                    getUserIdOfEmail(returnUserId);
                }
            }
            catch (Exception e1)
            {
            }

        }



        /// <summary>
        /// Returns the loginId of the first row matching the email, or "" when no row matches or
        /// any step fails. Only a match updates AffiliateCode and user_id_mineraTUser; on "" the
        /// statics keep whatever an earlier lookup left in them.
        /// </summary>
        public static string getUserIdOfEmail(string email)
        {
            try
            {
                //checking whether the user exists or not

                Dictionary<string, string> where = new Dictionary<string, string>();

                Dictionary<string, string> data = new Dictionary<string, string>();


                where.Add("loginEmail", email);

                data.Add("loginId", "");

                data.Add("affiliateCode", "");


                //Json encoding both the data clause

                string dataToBeUpdated = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);

                string whereData = JsonConvert.SerializeObject(where, Newtonsoft.Json.Formatting.Indented);

                string httpResponse = httpResponseFun("select", "0", "pic_mineraTUser", whereData, dataToBeUpdated);

                string httpResponse1 = httpResponse.Replace("{\"status\":\"success\",\"data\":", string.Empty);
                string httpResponse2 = httpResponse1.Remove(httpResponse1.Length - 1, 1);

                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                DataTable dtDBResult = JsonConvert.DeserializeObject<DataTable>(httpResponse2, settings);

                if (dtDBResult.Rows.Count > 0)
                {

                    AffiliateCode = dtDBResult.Rows[0]["affiliateCode"].ToString();
                    user_id_mineraTUser = dtDBResult.Rows[0]["loginId"].ToString();
                    return dtDBResult.Rows[0]["loginId"].ToString();
                }
                else
                {
                    return "";
                }
            }
            catch (Exception e1)
            {
                return "";
            }
        }



        /// <summary>
        /// Writes the Flickr user name and id onto the user row matched by email. A null
        /// FlickrUserName or FlickrUserID makes ToString throw, so nothing is sent.
        /// </summary>
        public static void updateAccountInfoInMainDB(string loginEmail, string FlickrUserName, string FlickrUserID)
        {
            try
            {
                Dictionary<string, string> where = new Dictionary<string, string>();

                where.Add("loginEmail", loginEmail);

                Dictionary<string, string> data = new Dictionary<string, string>();

                data.Add("flickr_username_windows", FlickrUserName.ToString());
                data.Add("flickr_id_windows", FlickrUserID.ToString());

                JObject returnJobject = updateDatabase(where, data, "pic_mineraTUser");
            }
            catch (Exception e1)
            {
            }
        }


        /// <summary>
        /// Clears the two Flickr columns. The null values serialize as JSON null, giving
        /// {"flickr_username_windows": null, "flickr_id_windows": null} in the data field, and the
        /// row is chosen by email alone.
        /// </summary>
        public static void updateAccountInfoInMainDB_OnRemove(string loginEmail, string FlickrUserName, string FlickrUserID)
        {
            try
            {
                Dictionary<string, string> where = new Dictionary<string, string>();

                where.Add("loginEmail", loginEmail);

                Dictionary<string, string> data = new Dictionary<string, string>();

                data.Add("flickr_username_windows", null);
                data.Add("flickr_id_windows", null);

                JObject returnJobject = updateDatabase(where, data, "pic_mineraTUser");
            }
            catch (Exception e1)
            {
            }
        }


        /// <summary>
        /// Posts a form-encoded request and returns the raw reply text, or "" when anything fails,
        /// including error HTTP statuses, for which GetResponse throws. Only the data and wh values
        /// are URL-encoded, so op, ml and tb must stay free of characters such as &amp; and =. For
        /// a select the body reads the key, then
        /// &amp;op=select&amp;ml=0&amp;tb=pic_mineraTUser&amp;data=%7b...&amp;wh=%7b...&amp;mineraVersion=.
        /// </summary>
        public static string httpResponseFun(string op, string ml, string tb, string whereData, string selectData)
        {
            StreamReader reader = null;

            Stream dataStream = null;

            WebResponse response = null;

            // Create the POST data.

            string postData = mineraKey + "&op=" + op + "&ml=" + ml + "&tb=" + tb + "&data=" + System.Web.HttpUtility.UrlEncode(selectData) + "&wh=" + System.Web.HttpUtility.UrlEncode(whereData);

            // The version field is always sent, with an empty value.
            postData = postData + "&mineraVersion=" + "";

            string receivedData = "";
            try
            {
                // Create a request using a URL that can receive a post.

                WebRequest request = WebRequest.Create(mineraEndpoint);

                // Set the Method property of the request to POST.

                request.Method = "POST";

                // Convert the POST data to a byte array.

                byte[] byteArray = Encoding.UTF8.GetBytes(postData);

                // Set the ContentType property of the WebRequest.

                request.ContentType = "application/x-www-form-urlencoded";

                // Set the ContentLength property of the WebRequest.

                request.ContentLength = byteArray.Length;

                // Get the request datastream.

                dataStream = request.GetRequestStream();

                // Write the data to the request datastream.

                dataStream.Write(byteArray, 0, byteArray.Length);

                // Closing the request stream completes the body, which is why GetResponse is
                // called only after this.
                dataStream.Close();

                // Get the response.

                response = request.GetResponse();

                // Display the status.

                Console.WriteLine(((HttpWebResponse)response).StatusDescription);

                // Get httpResponse datastream content

                dataStream = response.GetResponseStream();

                // Open the stream using a StreamReader for easy access.

                reader = new StreamReader(dataStream);

                // Read the content.

                receivedData = reader.ReadToEnd();
                // The whole reply body is echoed to the console on every call, after the status
                // description.
                Console.WriteLine(receivedData);

                // The finally block below still runs after this return and closes the reader,
                // stream and response.
                return receivedData;

            }
            catch (Exception e1)
            {
                return "";
            }
            finally
            {
                // Each object is closed only if it was created, so a failure at an earlier step
                // skips the ones never reached. Closing the response stream both through the
                // reader and directly does no harm.
                if (reader != null)
                    reader.Close();

                if (dataStream != null)
                    dataStream.Close();

                if (response != null)
                    response.Close();
            }
        }


        /// <summary>
        /// Asks services_payments for a row with this email and service_type_name flickr. Returns
        /// "paid" if the first row's service_type_name equals FLICKR ignoring case, "free" if it
        /// differs or no row comes back, and "" when anything throws, so callers can see three
        /// outcomes.
        /// </summary>
        public static string getUserPaidOrFree(string email)
        {
            string ret = "";
            try
            {
                Dictionary<string, string> where = new Dictionary<string, string>();

                Dictionary<string, string> data = new Dictionary<string, string>();

                where.Add("loginEmail", email);
                where.Add("service_type_name", "flickr");

                data.Add("id", "");
                data.Add("service_type", "");
                data.Add("service_type_name", "");


                //Json encoding both the data clause

                string dataToBeUpdated = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);

                string whereData = JsonConvert.SerializeObject(where, Newtonsoft.Json.Formatting.Indented);

                string httpResponse = httpResponseFun("select", "0", "services_payments", whereData, dataToBeUpdated);


                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                string httpResponse1 = httpResponse.Replace("{\"status\":\"success\",\"data\":", string.Empty);
                string httpResponse2 = httpResponse1.Remove(httpResponse1.Length - 1, 1);

                DataTable dtDBResult = JsonConvert.DeserializeObject<DataTable>(httpResponse2, settings);

                if (dtDBResult.Rows.Count > 0)
                {
                    // The ToUpper comparison makes a stored value of Flickr or flickr both count
                    // as paid.
                    if (dtDBResult.Rows[0]["service_type_name"].ToString().ToUpper() == "FLICKR")
                        ret = "paid";
                    else
                        ret = "free";
                }
                else
                {
                    ret = "free";
                }


                return ret;

            }
            catch (Exception e1)
            {
                return ret;
            }
        }


        /// <summary>
        /// Adds phCount photos and vdCount videos to the stored Windows Flickr counters in two
        /// round trips: a select of both counters by user_id, then an update with the sums. The
        /// user_id comes from the parameter, which hides the static field of the same name. With 10
        /// photos and 2 videos stored, phCount 3 and vdCount 1, it writes 13 and 3 and leaves
        /// totalbackedUpCount at 16.
        /// </summary>
        public static void updateOrganizedPhotoCountInMainDB_Account(string loginEmail, int phCount, int vdCount, string user_id_mineraTUser)
        {
            try
            {
                // Reset first, so that a failed lookup or parse leaves 0 rather than an earlier
                // total.
                totalbackedUpCount = 0;

                int fennonixTotalOrganizedCount = phCount + vdCount;

                Dictionary<string, string> where = new Dictionary<string, string>();

                Dictionary<string, string> data = new Dictionary<string, string>();

                where.Add("user_id", user_id_mineraTUser);

                data.Add("flickr_pic_count_windows", "");
                data.Add("flickr_vid_count_windows", "");


                string dataToBeUpdated = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);

                string whereData = JsonConvert.SerializeObject(where, Newtonsoft.Json.Formatting.Indented);


                string httpResponse = httpResponseFun("select", "0", "singleUploader_accountDetails", whereData, dataToBeUpdated);

                string httpResponse1 = httpResponse.Replace("{\"status\":\"success\",\"data\":", string.Empty);
                string httpResponse2 = httpResponse1.Remove(httpResponse1.Length - 1, 1);

                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                DataTable dtDBResult = JsonConvert.DeserializeObject<DataTable>(httpResponse2, settings);

                if (dtDBResult.Rows.Count > 0)
                {
                    // An empty or non-numeric stored value makes Convert.ToInt32 throw. That skips
                    // the update and leaves totalbackedUpCount at 0.
                    int fennonixPreviousCount = Convert.ToInt32(dtDBResult.Rows[0]["flickr_pic_count_windows"].ToString());
                    int fennonixVideoPreviousCount = Convert.ToInt32(dtDBResult.Rows[0]["flickr_vid_count_windows"].ToString());

                    int finalFennonixPhCount = fennonixPreviousCount + phCount;


                    int finalFennonixVdCount = fennonixVideoPreviousCount + vdCount;

                    totalbackedUpCount = finalFennonixPhCount + finalFennonixVdCount;


                    Dictionary<string, string> where2 = new Dictionary<string, string>();

                    where2.Add("user_id", user_id_mineraTUser);

                    Dictionary<string, string> data2 = new Dictionary<string, string>();

                    data2.Add("flickr_pic_count_windows", finalFennonixPhCount.ToString());
                    data2.Add("flickr_vid_count_windows", finalFennonixVdCount.ToString());
                    
                    JObject returnJobject = updateDatabase(where2, data2, "singleUploader_accountDetails");
                }
            }
            catch (Exception e1)
            {
            }
        }


        /// <summary>
        /// Sum of the photo and video counters written by the most recent successful count update;
        /// either overload resets it to 0 on entry.
        /// </summary>
        public static int totalbackedUpCount = 0;


        /// <summary>
        /// Records one upload. A photoOrVideo of photo, in any case, adds one to the photo counter,
        /// and any other value adds one to the video counter; monthly_quota_flickr_windows rises by
        /// one either way. Stored values of 5 photos, 2 videos and quota 40 with "Photo" become 6,
        /// 2 and 41, and totalbackedUpCount becomes 8.
        /// </summary>
        public static void updateOrganizedPhotoCountInMainDB_Account(string loginEmail, string photoOrVideo, string user_id_mineraTUser)
        {
            try
            {
                totalbackedUpCount = 0;

                Dictionary<string, string> where = new Dictionary<string, string>();

                where.Add("user_id", user_id_mineraTUser);

                Dictionary<string, string> data = new Dictionary<string, string>();

                data.Add("flickr_pic_count_windows", "");
                data.Add("flickr_vid_count_windows", "");
                data.Add("monthly_quota_flickr_windows", "");


                string dataToBeUpdated = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);

                string whereData = JsonConvert.SerializeObject(where, Newtonsoft.Json.Formatting.Indented);


                string httpResponse = httpResponseFun("select", "0", "singleUploader_accountDetails", whereData, dataToBeUpdated);

                string httpResponse1 = httpResponse.Replace("{\"status\":\"success\",\"data\":", string.Empty);
                string httpResponse2 = httpResponse1.Remove(httpResponse1.Length - 1, 1);

                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                DataTable dtDBResult = JsonConvert.DeserializeObject<DataTable>(httpResponse2, settings);

                if (dtDBResult.Rows.Count > 0)
                {

                    int photoNewCount;

                    int videoNewCount;

                    int backupUsageCount;

                    // A null photoOrVideo throws on ToUpper, and the method exits through the
                    // catch with nothing written.
                    if (photoOrVideo.ToUpper() == "PHOTO")
                    {
                        photoNewCount = Convert.ToInt32(dtDBResult.Rows[0]["flickr_pic_count_windows"].ToString()) + 1;
                        videoNewCount = Convert.ToInt32(dtDBResult.Rows[0]["flickr_vid_count_windows"].ToString()) + 0;
                        backupUsageCount = Convert.ToInt32(dtDBResult.Rows[0]["monthly_quota_flickr_windows"].ToString()) + 1;
                    }
                    else
                    {
                        photoNewCount = Convert.ToInt32(dtDBResult.Rows[0]["flickr_pic_count_windows"].ToString()) + 0;
                        videoNewCount = Convert.ToInt32(dtDBResult.Rows[0]["flickr_vid_count_windows"].ToString()) + 1;
                        backupUsageCount = Convert.ToInt32(dtDBResult.Rows[0]["monthly_quota_flickr_windows"].ToString()) + 1;
                    }

                    // The quota counter is not part of this total.
                    totalbackedUpCount = photoNewCount + videoNewCount;


                    Dictionary<string, string> where2 = new Dictionary<string, string>();

                   where2.Add("user_id", user_id_mineraTUser);

                    Dictionary<string, string> data2 = new Dictionary<string, string>();

                    data2.Add("flickr_pic_count_windows", photoNewCount.ToString());
                    data2.Add("flickr_vid_count_windows", videoNewCount.ToString());
                    data2.Add("monthly_quota_flickr_windows", backupUsageCount.ToString());

                    JObject returnJobject = updateDatabase(where2, data2, "singleUploader_accountDetails");
                }
            }
            catch (Exception e1)
            {
            }
        }



        /// <summary>
        /// These five totals are reset and then filled by getFlickrSmugmugOrganizerCount.
        /// </summary>
        public static int flickr_ph_total = 0;

        public static int flickr_vd_total = 0;

        public static int smugmug_ph_total = 0;

        public static int smugmug_vd_total = 0;

        public static int organizer_ph_total = 0;

        public static int flickr_ph_total_update = 0;

        public static int flickr_vd_total_update = 0;

        public static int smugmug_ph_total_update = 0;

        public static int smugmug_vd_total_update = 0;

        public static int organizer_ph_total_update = 0;

        public static string token_log_flickr = "YOUR_LOGENTRIES_TOKEN";


        /// <summary>
        /// Sums the stored photo and video counters over the four platforms for each service, adds
        /// the organizer count, and writes the five totals onto the user row matched by
        /// FlickrUploader_UserEmail. The static totals are zeroed first and assigned only after all
        /// seventeen values parse, so any failure leaves every total at 0.
        /// </summary>
        public static void getFlickrSmugmugOrganizerCount()
        {
            try
            {
                flickr_ph_total = 0;

                flickr_vd_total = 0;

                smugmug_ph_total = 0;

                smugmug_vd_total = 0;

                organizer_ph_total = 0;

                Dictionary<string, string> where = new Dictionary<string, string>();

                Dictionary<string, string> data = new Dictionary<string, string>();

                // Each key is an aggregate SQL expression with an alias. The alias, not the
                // expression, becomes the column name read back from the DataTable below.
                data.Add("sum(`flickr_pic_count_windows`) as flickrPh_win", "");
                data.Add("sum(`flickr_pic_count_mac`) as flickrPh_mac", "");
                data.Add("sum(`flickr_pic_count_ios`) as flickrPh_ios", "");
                data.Add("sum(`flickr_pic_count_android`) as flickrPh_and", "");
                data.Add("sum(`flickr_vid_count_windows`) as flickrVd_win", "");
                data.Add("sum(`flickr_vid_count_mac`) as flickrVd_mac", "");
                data.Add("sum(`flickr_vid_count_ios`) as flickrVd_ios", "");
                data.Add("sum(`flickr_vid_count_android`) as flickrVd_and", "");
                data.Add("sum(`smugmug_pic_count_windows`) as smugmugPh_win", "");
                data.Add("sum(`smugmug_pic_count_mac`) as smugmugPh_mac", "");
                data.Add("sum(`smugmug_pic_count_ios`) as smugmugPh_ios", "");
                data.Add("sum(`smugmug_pic_count_android`) as smugmugPh_and", "");
                data.Add("sum(`smugmug_vid_count_windows`) as smugmugVd_win", "");
                data.Add("sum(`smugmug_vid_count_mac`) as smugmugVd_mac", "");
                data.Add("sum(`smugmug_vid_count_ios`) as smugmugVd_ios", "");
                data.Add("sum(`smugmug_vid_count_android`) as smugmugVd_and", "");
                data.Add("sum(`organizer_pic_organized_count_windows`) as organizedTotal", "");

                // Called for its side effect: the filter below uses the static user_id_mineraTUser
                // that this lookup refreshes, not the returned local. If the lookup fails, the
                // filter falls back to whatever value the field already held.
                string userId = getUserIdOfEmail(GlobalConstFile.FlickrUploader_UserEmail);

                where.Add("user_id", user_id_mineraTUser);

                string whereData = JsonConvert.SerializeObject(where, Newtonsoft.Json.Formatting.Indented);

                string dataToBeUpdated = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);


                string httpResponse = httpResponseFun("select", "0", "singleUploader_accountDetails", whereData, dataToBeUpdated);

                string httpResponse1 = httpResponse.Replace("{\"status\":\"success\",\"data\":", string.Empty);
                string httpResponse2 = httpResponse1.Remove(httpResponse1.Length - 1, 1);

                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore
                };

                // An aggregate column that comes back empty makes Convert.ToInt32 throw, so the
                // totals stay at their reset value of 0.
                DataTable dtDBResult = JsonConvert.DeserializeObject<DataTable>(httpResponse2, settings);

                if (dtDBResult.Rows.Count > 0)
                {
                    int winScreenBkupPhCount = Convert.ToInt32(dtDBResult.Rows[0]["flickrPh_win"].ToString());
                    int macScreenBkupPhCount = Convert.ToInt32(dtDBResult.Rows[0]["flickrPh_mac"].ToString());
                    int iosScreenBkupPhCount = Convert.ToInt32(dtDBResult.Rows[0]["flickrPh_ios"].ToString());
                    int androidScreenBkupPhCount = Convert.ToInt32(dtDBResult.Rows[0]["flickrPh_and"].ToString());
                    // For example, 4 Windows, 1 Mac, 0 iOS and 2 Android photos give a
                    // flickrPhotoCount of 7.
                    int flickrPhotoCount = winScreenBkupPhCount + macScreenBkupPhCount + iosScreenBkupPhCount + androidScreenBkupPhCount;

                    int winScreenBkupVdCount = Convert.ToInt32(dtDBResult.Rows[0]["flickrVd_win"].ToString());
                    int macScreenBkupVdCount = Convert.ToInt32(dtDBResult.Rows[0]["flickrVd_mac"].ToString());
                    int iosScreenBkupVdCount = Convert.ToInt32(dtDBResult.Rows[0]["flickrVd_ios"].ToString());
                    int androidScreenBkupVdCount = Convert.ToInt32(dtDBResult.Rows[0]["flickrVd_and"].ToString());
                    int flickrVideoCount = winScreenBkupVdCount + macScreenBkupVdCount + iosScreenBkupVdCount + androidScreenBkupVdCount;

                    int smugmugwinScreenBkupPhCount = Convert.ToInt32(dtDBResult.Rows[0]["smugmugPh_win"].ToString());
                    int smugmugmacScreenBkupPhCount = Convert.ToInt32(dtDBResult.Rows[0]["smugmugPh_mac"].ToString());
                    int smugmugiosScreenBkupPhCount = Convert.ToInt32(dtDBResult.Rows[0]["smugmugPh_ios"].ToString());
                    int smugmugandroidScreenBkupPhCount = Convert.ToInt32(dtDBResult.Rows[0]["smugmugPh_and"].ToString());
                    int smugmugPhotoCount = smugmugwinScreenBkupPhCount + smugmugmacScreenBkupPhCount + smugmugiosScreenBkupPhCount + smugmugandroidScreenBkupPhCount;

                    int smugmugwinScreenBkupVdCount = Convert.ToInt32(dtDBResult.Rows[0]["smugmugVd_win"].ToString());
                    int smugmugmacScreenBkupVdCount = Convert.ToInt32(dtDBResult.Rows[0]["smugmugVd_mac"].ToString());
                    int smugmugiosScreenBkupVdCount = Convert.ToInt32(dtDBResult.Rows[0]["smugmugVd_ios"].ToString());
                    int smugmugandroidScreenBkupVdCount = Convert.ToInt32(dtDBResult.Rows[0]["smugmugVd_and"].ToString());
                    int smugmugVideoCount = smugmugwinScreenBkupVdCount + smugmugmacScreenBkupVdCount + smugmugiosScreenBkupVdCount + smugmugandroidScreenBkupVdCount;

                    int organizedTotal = Convert.ToInt32(dtDBResult.Rows[0]["organizedTotal"].ToString());

                    flickr_ph_total = flickrPhotoCount;

                    flickr_vd_total = flickrVideoCount;

                    smugmug_ph_total = smugmugPhotoCount;

                    smugmug_vd_total = smugmugVideoCount;

                    organizer_ph_total = organizedTotal;
                 
                    Dictionary<string, string> where2 = new Dictionary<string, string>();

                    Dictionary<string, string> data2 = new Dictionary<string, string>();

                    // The write-back is keyed by email on the user table, while the read above was
                    // keyed by user_id on the account table.
                    where2.Add("loginEmail", GlobalConstFile.FlickrUploader_UserEmail);

                    data2.Add("flickr_photo_count", flickr_ph_total.ToString());
                    data2.Add("flickr_video_count", flickr_vd_total.ToString());
                    data2.Add("smugmug_photo_count", smugmug_ph_total.ToString());
                    data2.Add("smugmug_video_count", smugmug_vd_total.ToString());
                    data2.Add("organizer_photo_count", organizer_ph_total.ToString());
                    JObject returnJobject = updateDatabase(where2, data2, "pic_mineraTUser");


                }
            }
            catch (Exception e1)
            {
            }
        }


        /// <summary>
        /// Sends an update with the where dictionary as wh and the data dictionary as data, the
        /// opposite placement from the register and insert calls, and returns the parsed reply. An
        /// empty reply from a failed request, or a reply that is not a JSON object, makes
        /// JObject.Parse throw, so the result is null.
        /// </summary>
        public static JObject updateDatabase(Dictionary<string, string> diWhere, Dictionary<string, string> diData, string tblName)
        {
            try
            {
                var whereData = JsonConvert.SerializeObject(diWhere, Newtonsoft.Json.Formatting.Indented);

                var dataToBeInserted = JsonConvert.SerializeObject(diData, Newtonsoft.Json.Formatting.Indented);

                string httpResponse = FlickrUploader.GlobalConstFile.httpResponseFun("update", "0", tblName, whereData, dataToBeInserted);

                return JObject.Parse(httpResponse);
            }
            catch (Exception e1)
            {
                return null;
            }
        }


        /// <summary>
        /// Posts the message as the raw body to the log webhook, with the token as the last URL
        /// path segment. Encoding.ASCII turns each non-ASCII character into '?', the reply is read
        /// and discarded, and every failure is swallowed.
        /// </summary>
        public static void postToLogentries(string token, string message)
        {
            try
            {
                WebRequest request = WebRequest.Create("https://webhook.logentries.com/noformat/logs/" + token);
                request.ContentType = "application/x-www-form-urlencoded";
                request.Method = "POST";
                byte[] byteArray = Encoding.ASCII.GetBytes(message);
                request.ContentLength = byteArray.Length;
                Stream dataStream = request.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();
                using (WebResponse response = request.GetResponse())
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    string responseString = sr.ReadToEnd().Trim();
                }
            }
            catch(Exception e1)
            { }
        }


        /// <summary>
        /// Encodes a new GUID's 16 bytes as base64, which gives 24 characters ending in "==", then
        /// drops '=', '+' and '/'. The result has 22 characters minus one for each '+' or '/'
        /// removed, and contains only letters and digits.
        /// </summary>
        public static string createAffiliateCode()
        {
            Guid g;
            String guid;

            g = Guid.NewGuid();
            guid = Convert.ToBase64String(g.ToByteArray());
            guid = guid.Replace("=", "");
            guid = guid.Replace("+", "");
            guid = guid.Replace("/", "");
            return guid;
        }


                #endregion

    }
}
