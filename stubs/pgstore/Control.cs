// Stand-in for the pgstore library: backup and restore of the database with PostgreSQL's pg_dump and pg_restore.
// The database is named by the PGHOST, PGPORT, PGUSER and PGDATABASE environment variables, as for every libpq program.
using System.Diagnostics;
using System.IO;

namespace pgstore
{
    public class Config
    {
        public string PgDump { get; set; } = "pg_dump";
        public string PgRestore { get; set; } = "pg_restore";
    }

    public static class Control
    {
        public static Config CurrentConfig { get; set; } = new Config();
        public static string Result { get; private set; } = "";

        // writes <path><file_name>.backup in pg_dump's custom format
        public static void Backup(string path, string file_name, bool compress)
        {
            string file = path + file_name + ".backup";   // as the caller names the file it looks for
            Run(CurrentConfig.PgDump, "--format=custom" + (compress ? "" : " --compress=0") + " --file=\"" + file + "\"");
        }

        // restores a backup made by Backup over the current database
        public static void Restaure(string file, bool create_db)
        {
            Run(CurrentConfig.PgRestore, (create_db ? "--create " : "--clean --if-exists ") + "--no-owner --dbname=" + (System.Environment.GetEnvironmentVariable("PGDATABASE") ?? "postgres") + " \"" + file + "\"");
        }

        static void Run(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                Result = p.ExitCode == 0 ? "OK" : error;
            }
        }
    }
}
