// Part of the stand-in for Microsoft.AppCenter: the log file the reports are written to, readable by the user.
// Path: MITEDEX_APPCENTER_LOG, else appcenter.log in MITEDEX_DATA_DIR, else in LocalApplicationData/MiteDex.
using System;
using System.IO;

namespace Microsoft.AppCenter
{
    internal static class ReportLog
    {
        private static readonly object _Lock = new object();

        public static string FilePath
        {
            get
            {
                var file = Environment.GetEnvironmentVariable("MITEDEX_APPCENTER_LOG");
                if (!string.IsNullOrEmpty(file))
                    return file;
                var dir = Environment.GetEnvironmentVariable("MITEDEX_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "MiteDex");
                return Path.Combine(dir, "appcenter.log");
            }
        }

        public static void Write(string text)
        {
            lock (_Lock)
            {
                var path = FilePath;
                var dir = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(dir);
                File.AppendAllText(path, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {text}{Environment.NewLine}");
            }
        }
    }
}
