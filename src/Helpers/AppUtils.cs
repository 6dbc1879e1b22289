/*
 * Static helpers for a WinForms app: they resolve file paths against the install folder or the
 * user's application-data folder, end the program with an error dialog when a required file is
 * missing or empty, format whole-dollar amounts and read enum Description text. Settings and
 * MainForm are static state shared by the whole app.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AppSettings = garviNo.Classes.AppSettings;

namespace garviNo.Helpers
{
    public sealed class AppUtils
    {

        private static readonly String BaseFolder = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly String UserFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public static AppSettings.SettingsData Settings = new AppSettings.SettingsData();

        public static Form MainForm { get; set; }

        public static String AppPath(String path)
        {
            return AppPath(path, false);
        }

        public static String AppPath(String path, Boolean forceApplicationDataPath)
        {

            String parent = forceApplicationDataPath ? UserFolder : BaseFolder;

            // A null or empty path returns the chosen root folder itself.
            if (String.IsNullOrEmpty(path)) return parent;
            // A path inside the install folder becomes backslash-rooted: base "C:\App\" and path
            // "C:\App\data\x.txt" give "\data\x.txt".
            if (!forceApplicationDataPath)
                if (path.ToLower().Contains(parent.ToLower())) return "\\" + path.Replace(parent, null);

            // Backslashes become this system's separator, so the path opens on Linux too.
            String newPath = (path.Substring(0,1) == "\\" ? (parent + path).Replace("\\\\", "\\") : path.Replace("\\\\", "\\"))
                .Replace('\\', Path.DirectorySeparatorChar);
            String directory = Path.GetDirectoryName(newPath);

            // Only application-data paths get their parent folder created, and the root folder
            // itself is skipped.
            if (forceApplicationDataPath
                && !String.IsNullOrEmpty(directory)
                && directory.ToLower() != parent.ToLower()
                && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);

            return newPath;

        }

        public static void CheckPath(IWin32Window owner, String filePath)
        {
            // A missing or zero-length file shows the dialog and then exits with code 0.
            if (File.Exists(filePath) && (new FileInfo(filePath).Length > 0)) return;
            MessageBox.Show(owner, @"File data corrupt or missing, please reinstall Sample Author's BlackJack.", @"File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Environment.Exit(0);
        }

        public static String FormatCurrency(Int32 value) {
            // A fixed en-US culture with c0 gives no decimals, so 1500 becomes "$1,500" on any
            // machine.
            return String.Format(new CultureInfo("en-US"), "{0:c0}", value);
        }

        public static string GetDescriptionFromEnumValue(Enum value) {
            Object[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            DescriptionAttribute attribute = attributes.SingleOrDefault() as DescriptionAttribute;
            // Members without a Description attribute fall back to their own name.
            return attribute != null ? attribute.Description : value.ToString();
        }


    }
}
