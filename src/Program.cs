/*
 * Checks two data paths, shows a loading form, and then runs the main form.
 */
using garviNo.Forms;
using garviNo.Helpers;
using System;
using System.Windows.Forms;

namespace garviNo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            AppUtils.CheckPath(null, AppUtils.AppPath(@"\data\graphics.xml"));
            AppUtils.CheckPath(null, AppUtils.AppPath(@"\data\sounds.xml"));

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The main form is built first and handed to the loading form. When the loading form's
            // message loop ends, a second Run shows the main form.
            AppUtils.MainForm = new FrmMain();
            Application.Run(new FrmLoading(AppUtils.MainForm));

            Application.Run(AppUtils.MainForm);
        }
    }
}
