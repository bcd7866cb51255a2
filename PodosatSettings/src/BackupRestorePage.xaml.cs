/*
 * Lets the user pick a destination folder for a backup, or a .zip archive to restore, and hands
 * the work to a separate executable. Each start button first writes one '$'-separated line to a
 * parameter file in the current directory. The fields are the command, the path, the
 * backup/restore root, the connection string and a database flag. It then launches the executable
 * and returns at once. Nothing is launched when the path box is empty or the executable is
 * missing.
 */
using P7DataCenter;
using AlleVo;
using PodosatLogManager;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace PodosatSettings
{
    public partial class BackupRestorePage : UserControl
    {
        public BackupRestorePage()
        {
            InitializeComponent();
            MultiLanguageHelper.InitialiseUserInterface(Layoutroot, "BackupRestorePage");
        }

        #region Méthodes d'évènements

        private void btnBrowse1_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            // The dialog result is ignored. A cancelled dialog leaves SelectedPath empty, so the
            // current text is kept.
            fbd.ShowDialog();
            if (!string.IsNullOrEmpty(fbd.SelectedPath))
            {
                txtDestination.Text = fbd.SelectedPath;
            }
        }

        private void btnBrowse2_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Multiselect = false;
            // The filter limits the dialog to .zip files, the only source type this page offers.
            ofd.Filter = "Fichiers .zip|*.zip";
            ofd.ShowDialog();
            // A cancelled dialog leaves FileName empty, so the previous source path stays in
            // place.
            if (!string.IsNullOrEmpty(ofd.FileName))
            {
                txtSource.Text = ofd.FileName;
            }
        }

        private void btnStartBackup_Click(object sender, RoutedEventArgs e)
        {
            if(string.IsNullOrEmpty(txtDestination.Text))
            {
                LogManager.TorravexMessageBox(PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "message", "empty-destination"), Tools.ProductName, false);
            }
            else
            {
                string cmd = "backup";
                string workDir = Tools.BackupRestoreRoot;
                string destDir = txtDestination.Text;
                object conn = PodosatDataProvider.GetConnectionString();

                // This relative name resolves against the process's current working directory, and
                // so does the parameter file below.
                if (File.Exists("PodosatBackupRestoreManager.exe"))
                {
                    // FileMode.Create truncates any existing file, so only the newest command is
                    // kept. The using block closes the file before the process starts.
                    using (FileStream fs = new FileStream("BackupParameters.txt", FileMode.Create))
                    {
                        // Backup always ends with "false". For example, a destination of D:\Save
                        // gives "backup$D:\Save$<root>$<connection>$false".
                        string bckRestParam = cmd + "$" + destDir + "$" + workDir + "$" + conn + "$false";
                        // Encoding.GetBytes writes no byte order mark, so the file holds only the
                        // line's UTF-8 bytes.
                        byte[] content = Encoding.UTF8.GetBytes(bckRestParam);
                        fs.Write(content, 0, content.Length);
                    }
                    ProcessStartInfo psi = new ProcessStartInfo("PodosatBackupRestoreManager.exe");
                    // Process.Start does not wait for the executable to finish, so this page gets
                    // no completion status from it.
                    Process.Start(psi);
                }
                else
                {
                    // In this case the parameter file is not written.
                    LogManager.TorravexMessageBox(PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage,"message","backup-manager-not-found"), Tools.ProductName, false);
                }

            }
        }

        private void btnStartRestore_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(txtSource.Text))
            {
                LogManager.TorravexMessageBox(PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "message", "empty-source"), Tools.ProductName, false);
            }
            else
            {
                // The restore runs only if the user answers Yes. Any other answer leaves
                // everything untouched.
                if (LogManager.TorravexMessageBox(PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage, "message", "restore-question"), "Podosat 7", true) == MessageBoxResult.Yes)
                {
                    string cmd = "restore";
                    string workDir = Tools.BackupRestoreRoot;
                    string sourceFile = txtSource.Text;
                    object conn = PodosatDataProvider.GetConnectionString();

                    if (File.Exists("PodosatBackupRestoreManager.exe"))
                    {
                        using (FileStream fs = new FileStream("BackupParameters.txt", FileMode.Create))
                        {
                            // Unlike backup, the last field comes from chkDb. A checked box with
                            // source D:\Save\a.zip gives
                            // "restore$D:\Save\a.zip$<root>$<connection>$true".
                            string bckRestParam = cmd + "$" + sourceFile + "$" + workDir + "$" + conn + (chkDb.Checked ? "$true" : "$false");
                            byte[] content = Encoding.UTF8.GetBytes(bckRestParam);
                            fs.Write(content, 0, content.Length);
                        }
                        ProcessStartInfo psi = new ProcessStartInfo("PodosatBackupRestoreManager.exe");
                        // The process is started the same way as for a backup and is not awaited.
                        Process.Start(psi);
                    }
                    else
                    {
                        LogManager.TorravexMessageBox(PodosatDataProvider.GetCaptionByFamilyAndCode(Tools.CurrentLanguage,"message","backup-manager-not-found"), Tools.ProductName, false);
                    }
                }
            }
        }

        #endregion
    }
}
