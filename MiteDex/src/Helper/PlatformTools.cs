/*
 * Handles app-wide events. An unhandled-exception handler writes the shared Tools.EventRec record
 * and user context to two files in the documents folder. An unobserved-task handler only adds a
 * marker line to that record, and a session-expiry handler logs the user out with translated
 * messages.
 */
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Resources;
using MiteDex.Views.InitialPages;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace MiteDex.Helper
{
    public static class PlatformTools
    {
        public static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // The page context is appended to the shared record before anything is written;
                // the whole body is wrapped so the handler never throws while handling a crash.
                Tools.EventRec += $"\nParent Type: CurrentDomainOnUnhandledException\n";
                NavigationPage pageNav = (Application.Current.MainPage as NavigationPage);
                if (pageNav != null)
                {
                    Tools.EventRec += $"CurrentPage: { pageNav.CurrentPage.GetType().Name }.cs\nRootPage: { pageNav.RootPage.GetType().Name }.cs";
                }
                else
                    Tools.EventRec += $"CurrentPage: { AppHelper.MainPage.GetType().Name }.cs";

                string policynumber = AppValues.PolicyNumber;

                string file = Path.Combine(libraryPath, AppConstant.USER);
                // This JSON file gets the record before the email, policy and time lines below are
                // appended, so only the error file contains those lines.
                string js = Tools.ObjToJson(new {game = AppValues.UserEmail, version = policynumber, enEvent = Tools.EventRec});
                File.WriteAllText(file, js);

                Tools.EventRec += $"\nEmail: {AppValues.UserEmail}\nPolicy Number: {policynumber}\nTime: {DateTime.Now}";
                File.WriteAllText(Path.Combine(libraryPath, AppConstant.ERROR_FILE_NAME), Tools.EventRec ?? "");
                // Cleared after writing so the next crash report starts from an empty record.
                Tools.EventRec = "";
            }
            catch
            {
                // ignored
            }
        }

        public static void HandleSessionExpired(object sender, EventArgs e)
        {
            Tools.DoLogout("L_Securely_signed_out", "L_Session_Timeout");
        }

        /// <summary>
        /// Computed once when the type is initialized; both crash files are written to this folder.
        /// </summary>
        public static string libraryPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        public static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Only records a marker; it reaches disk when CurrentDomainOnUnhandledException next
            // writes the record.
            Tools.EventRec += ($"\nType: TaskSchedulerOnUnobservedTaskException\n");
        }
    }
}
