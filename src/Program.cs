using System;
using System.Windows.Forms;

namespace App.Controls
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Downloader.ConfigureServicePoints();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Localizer.Initialize();
            if (UninstallHelper.IsUninstallRequested(args))
            {
                Environment.ExitCode = UninstallHelper.RunUninstall(args);
                return;
            }

            try
            {
                Application.Run(new InstallerForm());
            }
            catch (Exception)
            {
                MessageBox.Show(Localizer.Translate(StringTable.GetString35()), StringTable.GetString2(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Environment.ExitCode = 1;
            }
        }
    }
}
