using System;
using System.Windows.Forms;

namespace LCMManaged.Bluetooth
{
    /// <summary>
    /// Lets the user choose a folder. On the desktop it hands on to the Windows Forms folder
    /// browser.
    /// </summary>
    public class BrowseFolderDialog
    {
        private FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

        /// <summary>
        /// Sets the folder the dialog opens at.
        /// </summary>
        public void ShowDirectory(string directory)
        {
            folderBrowserDialog.SelectedPath = directory;
        }

        public DialogResult ShowDialog()
        {
            return folderBrowserDialog.ShowDialog();
        }

        /// <summary>
        /// The folder chosen, or the start folder until one is chosen.
        /// </summary>
        public string CurrentDirectory
        {
            get { return folderBrowserDialog.SelectedPath; }
        }
    }
}
