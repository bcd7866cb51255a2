// Stand-in for PodosatBackupRestoreManager.exe, the separate program that Settings > Backup/Restore
// (PodosatSettings' BackupRestorePage) starts after writing BackupParameters.txt; the program is not in the repo.
// Written from that page's parameter line: command$location$data folder$SQL connection string$restore database.
using System;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;

namespace PodosatBackupRestoreManager
{
    /// <summary>
    /// One line written by BackupRestorePage. Location is the destination folder of a backup or the
    /// zip file of a restore; DataFolder is Tools.BackupRestoreRoot.
    /// </summary>
    public class BackupParameters
    {
        public string Command { get; set; }
        public string Location { get; set; }
        public string DataFolder { get; set; }
        public string ConnectionString { get; set; }
        public bool RestoreDatabase { get; set; }

        public static BackupParameters Parse(string line)
        {
            string[] fields = line.Trim().Split('$');
            if (fields.Length < 5)
                throw new FormatException("BackupParameters.txt: command$location$folder$connection$true|false expected");
            // A '$' inside the connection string (a password) stays in it: the last field is the flag.
            return new BackupParameters
            {
                Command = fields[0],
                Location = fields[1],
                DataFolder = fields[2],
                ConnectionString = string.Join("$", fields, 3, fields.Length - 4),
                RestoreDatabase = fields[fields.Length - 1] == "true"
            };
        }
    }

    public static class Program
    {
        public const string FilesEntry = "Files/";
        public const string DatabaseEntry = "Database/";

        public static int Main()
        {
            int result = 0;
            try
            {
                BackupParameters prm = BackupParameters.Parse(File.ReadAllText("BackupParameters.txt"));
                if (prm.Command == "backup")
                    Console.WriteLine("Backup written: " + Backup(prm));
                else if (prm.Command == "restore")
                {
                    Restore(prm);
                    Console.WriteLine("Restore complete: " + prm.Location);
                }
                else
                    throw new FormatException("Unknown command: " + prm.Command);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                result = 1;
            }
            if (!Console.IsInputRedirected)
            {
                Console.WriteLine("Press a key to close.");
                Console.ReadKey();
            }
            return result;
        }

        /// <summary>
        /// Zips the data folder (under Files/) and a SQL Server backup of the database (under Database/)
        /// into a new dated file of the destination folder; returns its path.
        /// </summary>
        public static string Backup(BackupParameters prm)
        {
            string prefix = Path.Combine(Path.GetFullPath(prm.Location), "Podosat7_Backup_");
            string name = prefix + DateTime.Now.ToString("yyyyMMdd_HHmmss");
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder(prm.ConnectionString);
            // The server writes the .bak itself, so the destination must be reachable from the server.
            Execute(csb, "BACKUP DATABASE @db TO DISK = @file WITH INIT", name + ".bak");
            try
            {
                // The backups of the destination (this one's .zip and .bak among them) are left out when it lies in the data folder.
                using (ZipArchive zip = ZipFile.Open(name + ".zip", ZipArchiveMode.Create))
                {
                    ZipFolder(zip, prm.DataFolder, prefix);
                    zip.CreateEntryFromFile(name + ".bak", DatabaseEntry + csb.InitialCatalog + ".bak");
                }
            }
            catch
            {
                File.Delete(name + ".zip");
                throw;
            }
            finally
            {
                File.Delete(name + ".bak");
            }
            return name + ".zip";
        }

        /// <summary>
        /// Puts back the files of a backup into the data folder, and the database when asked to.
        /// </summary>
        public static void Restore(BackupParameters prm)
        {
            using (ZipArchive zip = ZipFile.OpenRead(prm.Location))
            {
                UnzipFolder(zip, prm.DataFolder);
                if (!prm.RestoreDatabase)
                    return;
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    if (!entry.FullName.StartsWith(DatabaseEntry) || entry.Name.Length == 0)
                        continue;
                    string bak = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(prm.Location)), entry.Name);
                    entry.ExtractToFile(bak, true);
                    try
                    {
                        RestoreDatabase(new SqlConnectionStringBuilder(prm.ConnectionString), bak);
                    }
                    finally
                    {
                        File.Delete(bak);
                    }
                }
            }
        }

        public static void ZipFolder(ZipArchive zip, string folder, string leftOut)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return;
            string root = Path.GetFullPath(folder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                if (!file.StartsWith(leftOut, StringComparison.OrdinalIgnoreCase))
                    zip.CreateEntryFromFile(file, FilesEntry + file.Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/'));
        }

        public static void UnzipFolder(ZipArchive zip, string folder)
        {
            foreach (ZipArchiveEntry entry in zip.Entries)
            {
                if (!entry.FullName.StartsWith(FilesEntry) || entry.Name.Length == 0)
                    continue;
                string target = Path.Combine(folder, entry.FullName.Substring(FilesEntry.Length).Replace('/', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                entry.ExtractToFile(target, true);
            }
        }

        /// <summary>
        /// The application may still hold connections: they are closed by going single-user, and the
        /// database is opened to all again whatever the restore gives.
        /// </summary>
        private static void RestoreDatabase(SqlConnectionStringBuilder csb, string bak)
        {
            const string setMode = "IF DB_ID(@db) IS NOT NULL BEGIN DECLARE @sql nvarchar(max) = N'ALTER DATABASE ' + QUOTENAME(@db) + N' SET {0}'; EXEC sp_executesql @sql END";
            Execute(csb, string.Format(setMode, "SINGLE_USER WITH ROLLBACK IMMEDIATE"), bak);
            try
            {
                Execute(csb, "RESTORE DATABASE @db FROM DISK = @file WITH REPLACE", bak);
            }
            finally
            {
                Execute(csb, string.Format(setMode, "MULTI_USER"), bak);
            }
        }

        /// <summary>
        /// Runs one statement on master with the database name and the .bak path as parameters.
        /// </summary>
        private static void Execute(SqlConnectionStringBuilder csb, string sql, string file)
        {
            SqlConnectionStringBuilder master = new SqlConnectionStringBuilder(csb.ConnectionString) { InitialCatalog = "master", Pooling = false };
            using (SqlConnection cn = new SqlConnection(master.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, cn))
            {
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@db", csb.InitialCatalog);
                cmd.Parameters.AddWithValue("@file", file);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
