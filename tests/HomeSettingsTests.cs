using System;
using System.IO;
using System.IO.Compression;
using PodosatBackupRestoreManager;
using Xunit;

namespace PodosatTests
{
    public class HomeSettingsTests
    {
        [Fact]
        public void BackupParameterLineOfTheSettingsPageIsRead()
        {
            BackupParameters prm = BackupParameters.Parse("restore$C:\\Backups\\b.zip$D:\\Podosat\\$Data Source=.;Initial Catalog=Podosat7;Password=a$b$true");
            Assert.Equal("restore", prm.Command);
            Assert.Equal("C:\\Backups\\b.zip", prm.Location);
            Assert.Equal("D:\\Podosat\\", prm.DataFolder);
            Assert.Equal("Data Source=.;Initial Catalog=Podosat7;Password=a$b", prm.ConnectionString);
            Assert.True(prm.RestoreDatabase);
            Assert.False(BackupParameters.Parse("backup$d$w$Data Source=.$false").RestoreDatabase);
        }

        [Fact]
        public void BackupZipOfTheDataFolderRestoresItsFiles()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string data = Path.Combine(root, "data"), restored = Path.Combine(root, "restored"), zipPath = Path.Combine(root, "b.zip");
            Directory.CreateDirectory(Path.Combine(data, "Patients", "P1"));
            File.WriteAllText(Path.Combine(data, "Patients", "P1", "scan.txt"), "foot");
            File.WriteAllText(Path.Combine(data, "top.txt"), "top");
            try
            {
                using (ZipArchive zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                    Program.ZipFolder(zip, data);
                using (ZipArchive zip = ZipFile.OpenRead(zipPath))
                    Program.UnzipFolder(zip, restored);
                Assert.Equal("foot", File.ReadAllText(Path.Combine(restored, "Patients", "P1", "scan.txt")));
                Assert.Equal("top", File.ReadAllText(Path.Combine(restored, "top.txt")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
