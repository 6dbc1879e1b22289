using System;
using System.IO;
using System.Threading;

namespace garviNo.Helpers
{
    /// <summary>
    /// Searches a folder for files on a background thread and reports each one as it is found.
    /// </summary>
    public class FolderSearch
    {
        /// <summary>
        /// Occurs for each file found, with its full path.
        /// </summary>
        public event Action<string> OnFileFound;

        /// <summary>
        /// Occurs when the search has ended, also when the folder is missing or empty.
        /// </summary>
        public event Action<FolderSearch> OnFileSearchCompleted;

        /// <summary>
        /// Starts the search and returns at once. With recursive set, the subfolders whose names
        /// match folderPattern are searched too, and theirs in turn.
        /// </summary>
        public void BeginSearch(DirectoryInfo folder, string filePattern, string folderPattern, bool recursive)
        {
            var thread = new Thread(() =>
            {
                Search(folder, filePattern, folderPattern, recursive);
                if (OnFileSearchCompleted != null) OnFileSearchCompleted(this);
            }) {IsBackground = true};
            thread.Start();
        }

        private void Search(DirectoryInfo folder, string filePattern, string folderPattern, bool recursive)
        {
            if (!folder.Exists)
                return;

            foreach (var file in folder.GetFiles(filePattern))
            {
                if (OnFileFound != null) OnFileFound(file.FullName);
            }

            if (!recursive)
                return;

            foreach (var subFolder in folder.GetDirectories(folderPattern))
                Search(subFolder, filePattern, folderPattern, true);
        }
    }
}
