/*
 * Runs SQL text against SQLite for the rest of the program, with each query method's body held
 * under one lock on the class type so only one such call runs at a time. The insert and read
 * methods open a fresh connection built from GlobalConstFile.conForInsert and dispose it before
 * returning, while scalarQuery uses that shared connection directly and leaves it open. Non-query
 * calls return an affected row count, reads return a DataTable and scalar reads return one value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data.SQLite;
using System.Data;
using System.IO;
using System.Windows.Controls;

namespace FlickrUploader
{
    public static class mineraSqliteHelper
    {

        private static string conStr = mineraAppDataFolderFileNameDb();
        
        private static String mineraAppDataFolderFileNameDb()
        {
            string fileName = @"D:\organizer_sqlite\Organizer.sqlite";
            return fileName;
        }
        private static String ProgramFilesx86()
        {
            lock(typeof(mineraSqliteHelper))
            {
                String fileName="";
                if (8 == IntPtr.Size || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
                {
                    fileName = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
                }
                fileName = Environment.GetEnvironmentVariable("ProgramFiles");

                DirectoryInfo directoryInfo = new DirectoryInfo(@Environment.GetEnvironmentVariable("ProgramFiles"));
                fileName = directoryInfo.FullName + "\\DravoTia\\dravotiaDb.sqlite";

                return fileName;
            }
           
           
        }

        public static int insertDeleteUpdateQuery(string query)
        {
            // The lock is reentrant for the same thread, but a second thread waits until this call
            // has finished and its connection is disposed.
            lock (typeof(mineraSqliteHelper))
            {
                try
                {
                    int numOfRowsInserted = 0;
                    using (SQLiteConnection cnn = new SQLiteConnection(GlobalConstFile.conForInsert))
                    {
                        SQLiteCommand cmd = new SQLiteCommand(cnn);
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();
                        cmd.CommandText = query;
                        // ExecuteNonQuery returns the rows changed by an INSERT, UPDATE or DELETE;
                        // the text runs exactly as given, so the caller must already have quoted
                        // and escaped any values in it.
                        numOfRowsInserted = cmd.ExecuteNonQuery();

                    }
                    return numOfRowsInserted;
                }
                catch (Exception ex1)
                {
                    throw ex1;
                }
            }
        }

        /// <summary>
        /// Like the method above, with each value bound to its named parameter in the text.
        /// </summary>
        public static int insertDeleteUpdateQuery(string query, Dictionary<string, object> values)
        {
            lock (typeof(mineraSqliteHelper))
            {
                using (SQLiteConnection cnn = new SQLiteConnection(GlobalConstFile.conForInsert))
                {
                    SQLiteCommand cmd = new SQLiteCommand(query, cnn);
                    // Each key must match a parameter name in the query, for example "@path" for a
                    // "@path" placeholder; a null dictionary throws here, before the connection is
                    // opened.
                    foreach (KeyValuePair<string, object> value in values)
                        cmd.Parameters.AddWithValue(value.Key, value.Value);
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns only the first result table; any further tables are dropped. Errors from open or
        /// fill are written to the console and reach the caller. The connection is closed each call.
        /// </summary>
        public static DataTable readerQuery(string query)
        {
            lock (typeof(mineraSqliteHelper))
            {
                DataSet dataSetStoreValues = new DataSet();
                try
                {
                    using (SQLiteConnection cnn = new SQLiteConnection(GlobalConstFile.conForInsert))
                    using (SQLiteDataAdapter da = new SQLiteDataAdapter(query, cnn))
                    {
                        if (cnn.State == ConnectionState.Closed)
                            cnn.Open();

                        da.Fill(dataSetStoreValues);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    throw;
                }
                // A statement that returns no result set leaves the DataSet without tables, so
                // this indexer throws instead of returning an empty table.
                return dataSetStoreValues.Tables[0];

            }
        }

        public static object scalarQuery(string query)
        {
            lock (typeof(mineraSqliteHelper))
            {
                 try
                {
                    SQLiteCommand cmd = new SQLiteCommand(GlobalConstFile.conForInsert);
                    // The shared connection is opened on first use and stays open after the call,
                    // so later scalar queries reuse it without reopening.
                    if (GlobalConstFile.conForInsert.State == ConnectionState.Closed)
                        GlobalConstFile.conForInsert.Open();
                    cmd.CommandText = query;
                    // ExecuteScalar gives the first column of the first row, null when there are
                    // no rows and DBNull when that cell holds NULL, so callers must check before
                    // casting.
                    return cmd.ExecuteScalar();
                }
                catch (Exception ex1)
                {
                    throw ex1;
                }
            }
        }
    }
}
