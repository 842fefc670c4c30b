/*
 * Shows the subfolders of a given path as a checkable tree and reports the folders the user ticks.
 * The constructor binds the tree to the models returned by TreeViewModel.SetTreeDirectory, the
 * all-or-none checkbox sets the root models, and saving walks each root's descendants, showing a
 * message for every checked one before closing. The window also holds a recursive builder of plain
 * TreeViewItem nodes and two helpers that write folder paths through mineraSqliteHelper.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace FlickrUploader
{
    /// <summary>
    /// Interaction logic for subFolderTree.xaml
    /// </summary>
    public partial class subFolderTree : Window
    {
        string fullPathToTraverse = "";

        public subFolderTree(string path)
        {
            InitializeComponent();
            this.fullPathToTraverse = path;
            // Items come from ItemsSource, so later handlers read treeView1.Items as TreeViewModel
            // objects rather than TreeViewItem nodes.
            treeView1.ItemsSource = TreeViewModel.SetTreeDirectory(path, null);
        }

        /// <summary>
        /// Adds one node per subdirectory and recurses into it, putting first-level nodes into
        /// treeView1 when parentNode is null and nested ones under their parent.
        /// </summary>
        private void PopulateFolderTreeView(string directories, TreeViewItem parentNode)
        {
            try
            {
                string[] subdirectoryEntries = Directory.GetDirectories(directories);

                if (subdirectoryEntries.Length != 0)
                {
                    foreach (string subdirectory in subdirectoryEntries)
                    {
                        DirectoryInfo myTreeDI = new DirectoryInfo(subdirectory);

                        System.IO.FileAttributes attribute = myTreeDI.Attributes;

                        TreeViewItem myNode = new TreeViewItem { Header = myTreeDI.Name };

                        if (parentNode == null)
                        {
                            // Entries from GetDirectories always carry the Directory flag, so this
                            // test hides only folders that are both System and Hidden; a folder
                            // that is only hidden or only system is still added.
                            if (!(((myTreeDI.Attributes & System.IO.FileAttributes.System) == System.IO.FileAttributes.System) && ((myTreeDI.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden)
                        && ((myTreeDI.Attributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory)))

                                treeView1.Items.Add(myNode);

                        }
                        else
                        {
                            if (!(((myTreeDI.Attributes & System.IO.FileAttributes.System) == System.IO.FileAttributes.System) && ((myTreeDI.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden)
                        && ((myTreeDI.Attributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory)))

                                parentNode.Items.Add(myNode);
                        }
                        if (((myTreeDI.Attributes & System.IO.FileAttributes.System) == System.IO.FileAttributes.System) && ((myTreeDI.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden)
                        && ((myTreeDI.Attributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory))
                        {
                            continue;
                        }                      
                        PopulateFolderTreeView(subdirectory, myNode);
                    }

                }
            }
            catch (Exception ex)
            {
                // Each recursion level has its own catch, so a folder that cannot be listed loses
                // only its own branch, while an error inside this loop drops the remaining
                // siblings at this level.
                if (GlobalConstFile.ShowCatchException)
                    System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        private void img_Cancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void checkBx_AllNone_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (TreeViewModel item in treeView1.Items)
                {
                    item.IsChecked = true;

                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        private void checkBx_AllNone_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (TreeViewModel item in treeView1.Items)
                {
                    item.IsChecked = false;

                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    System.Windows.MessageBox.Show(ex.ToString());
            }
        }

        public void TraverseChildrenData(TreeViewModel treeViewItem)
        {
            // Tests only the children of the given model, not the model itself, and recurses into
            // every child whether or not it is checked, so a ticked folder under an unticked one
            // is still reported.
            foreach (TreeViewModel vtree in treeViewItem.Children)
            {
                if (vtree.IsChecked == true)
                {
                    DirectoryInfo myTreeDI = new DirectoryInfo(vtree.fullPath);
                    // Each message box is modal, so the walk pauses on every checked folder until
                    // the user dismisses it.
                    System.Windows.MessageBox.Show(vtree.Name + " >>" + vtree.fullPath + ">>" + myTreeDI.Name);
                   
                }
                TraverseChildrenData(vtree);
            }
        }

        private void img_SaveSubFolders_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                foreach (TreeViewModel item in treeView1.Items)
                {
                    TraverseChildrenData(item);           
                    
                }
                // The window closes only after every root has been walked; an exception skips the
                // close and leaves the window open.
                this.Close();
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    System.Windows.MessageBox.Show(ex.ToString());
            }  
        }

        public void insertSubFoldersIntoDb(string subFolderPath, string parentPath)
        {
            try
            {
                // Single quotes in both paths are doubled, so a name such as it's becomes it''s
                // inside the SQL literal, and a null path is stored as an empty string.
                string query = @"INSERT INTO subFolderPath (fullPathSubFolder, parentFolderAdded) VALUES ('" + (subFolderPath ?? "").Replace("'", "''") + @"','" + (parentPath ?? "").Replace("'", "''") + "')";
                int numberOfRowsInserted = mineraSqliteHelper.insertDeleteUpdateQuery(query);
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    System.Windows.MessageBox.Show(ex.ToString());
               
            }
        }
        private void update_subFolderUploadBit(string path)
        {
            try
            {
                // Marks the row whose folderFullPath equals the path exactly, with the same quote
                // doubling; a path with no matching row changes nothing.
                string query = "update folderAndAccountInfo set uploadSubFolder=1 where folderFullPath='" + (path ?? "").Replace("'", "''") + @"'";
                int numberOfRowsInserted = mineraSqliteHelper.insertDeleteUpdateQuery(query);
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    System.Windows.MessageBox.Show(ex.ToString());
            }
        }

      
    }
}
