using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace FlickrUploader
{
    /// <summary>
    /// A folder in subFolderTree's tree: Children are its own sub-folders, and checking or
    /// unchecking it does the same to all of them.
    /// </summary>
    public class TreeViewModel : INotifyPropertyChanged
    {
        private bool isChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }
        public string fullPath { get; set; }
        public List<TreeViewModel> Children { get; set; }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                foreach (TreeViewModel child in Children)
                    child.IsChecked = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
            }
        }

        /// <summary>
        /// The folders under path, each with its sub-folders; parent is the item they go under,
        /// null at the top. A folder that cannot be read loses only its own sub-folders.
        /// </summary>
        public static List<TreeViewModel> SetTreeDirectory(string path, TreeViewModel parent)
        {
            List<TreeViewModel> folders = new List<TreeViewModel>();
            try
            {
                foreach (string directory in Directory.GetDirectories(path))
                {
                    TreeViewModel folder = new TreeViewModel { Name = new DirectoryInfo(directory).Name, fullPath = directory };
                    folder.Children = SetTreeDirectory(directory, folder);
                    folders.Add(folder);
                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    System.Windows.MessageBox.Show(ex.ToString());
            }
            return folders;
        }
    }
}
