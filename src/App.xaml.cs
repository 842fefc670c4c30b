/*
 * At startup, creates the folder for the local database file and runs the schema script embedded
 * in the assembly against it, so that later windows find their tables.
 */
using System;
using System.IO;
using System.Windows;

using System.Windows.Controls;

namespace FlickrUploader
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        System.Windows.Forms.NotifyIcon notify;
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The local database: its folder, its file and each missing table of schema.sql.
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(GlobalConstFile.flickrUploaderAppDataFolderFileNameDb()));
                // The resource name is the default namespace plus the file name. If no such
                // resource exists, GetManifestResourceStream returns null and the StreamReader
                // constructor throws, which lands in the catch below.
                using (StreamReader schema = new StreamReader(typeof(App).Assembly.GetManifestResourceStream("FlickrUploader.schema.sql")))
                {
                    mineraSqliteHelper.insertDeleteUpdateQuery(schema.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                // Errors are swallowed so the application still starts; the details are shown only
                // when ShowCatchException is set.
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }

        }
    }
}
