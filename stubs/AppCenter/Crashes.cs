// Stand-in for Microsoft.AppCenter.Crashes: TrackError and unhandled exceptions (sent at the next start) are written to the App Center log
// file (see ReportLog) and kept in memory for tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.AppCenter.Crashes
{
    public delegate IEnumerable<ErrorAttachmentLog> GetErrorAttachmentsCallback(ErrorReport report);

    public delegate bool ShouldProcessErrorReportCallback(ErrorReport report);

    public static class Crashes
    {
        #region Fields
        private static readonly object _Lock = new object();
        private static readonly List<TrackedError> _errors = new List<TrackedError>();
        private static bool _enabled;
        #endregion

        #region Properties
        public static GetErrorAttachmentsCallback GetErrorAttachments { get; set; }

        public static ShouldProcessErrorReportCallback ShouldProcessErrorReport { get; set; }

        /// <summary>
        /// Every error tracked so far, oldest first.
        /// </summary>
        public static IReadOnlyList<TrackedError> TrackedErrors
        {
            get
            {
                lock (_Lock)
                    return _errors.ToList();
            }
        }
        #endregion

        #region Methods
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            // The error is kept in memory and appended to the local log file, unlike the library,
            // which sends it to the App Center backend.
            Record("error", exception?.ToString(), properties, attachments);
        }

        /// <summary>
        /// Called by AppCenter.Start. An unhandled exception is stored as a crash (beside the log file); the start
        /// after it sends the crash as a report, passed through ShouldProcessErrorReport and GetErrorAttachments.
        /// </summary>
        internal static void Enable()
        {
            lock (_Lock)
            {
                if (!_enabled)
                    AppDomain.CurrentDomain.UnhandledException += (s, e) => File.WriteAllText(CrashFile, e.ExceptionObject?.ToString() ?? "");
                _enabled = true;
            }
            if (!File.Exists(CrashFile))
                return;
            var report = new ErrorReport(File.ReadAllText(CrashFile));
            File.Delete(CrashFile);
            if (ShouldProcessErrorReport?.Invoke(report) == false)
                return;
            var attachments = GetErrorAttachments?.Invoke(report)?.ToArray();
            Record("crash", report.StackTrace, null, attachments);
        }

        private static string CrashFile => ReportLog.FilePath + ".crash";

        private static void Record(string kind, string exception, IDictionary<string, string> properties, ErrorAttachmentLog[] attachments)
        {
            var error = new TrackedError(kind, exception,
                properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties),
                attachments ?? new ErrorAttachmentLog[0]);
            lock (_Lock)
                _errors.Add(error);
            ReportLog.Write(error.ToString());
        }
        #endregion
    }

    /// <summary>
    /// One tracked error or crash as received.
    /// </summary>
    public class TrackedError
    {
        public TrackedError(string kind, string exception, IReadOnlyDictionary<string, string> properties, IReadOnlyList<ErrorAttachmentLog> attachments)
        {
            Kind = kind;
            Exception = exception;
            Properties = properties;
            Attachments = attachments;
        }

        public string Kind { get; }

        public string Exception { get; }

        public IReadOnlyDictionary<string, string> Properties { get; }

        public IReadOnlyList<ErrorAttachmentLog> Attachments { get; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"[{Kind}] {Exception ?? "(no exception)"}");
            foreach (var p in Properties)
                sb.AppendLine($"  property {p.Key} = {p.Value}");
            foreach (var a in Attachments.Where(a => a != null))
                sb.AppendLine($"  attachment {a.FileName}:").AppendLine($"    {a.Text?.Replace("\n", "\n    ")}");
            return sb.ToString().TrimEnd();
        }
    }

    /// <summary>
    /// Only StackTrace is kept here, and it holds the whole stored exception text; the library's
    /// ErrorReport also carries Id, AppStartTime, AppErrorTime and Device.
    /// </summary>
    public class ErrorReport
    {
        internal ErrorReport(string stackTrace) => StackTrace = stackTrace;

        public string StackTrace { get; }
    }

    public class ErrorAttachmentLog
    {
        private ErrorAttachmentLog(string text, string fileName)
        {
            Text = text;
            FileName = fileName;
        }

        public string Text { get; }

        public string FileName { get; }

        /// <summary>
        /// Only text attachments exist in this stub; the library also offers AttachmentWithBinary.
        /// </summary>
        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName) => new ErrorAttachmentLog(text, fileName);
    }
}
