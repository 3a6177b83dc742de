/*
 * Passes log calls from per-class LogClass instances into Request, which builds one property set
 * for App Center crash reporting and a larger entry for the app's own log endpoint. Error and Warn
 * calls go to Crashes, with an exception made up when none is given, while every call, Info
 * included, is posted to LogMobile on a background task. The static log flag turns all of this
 * off. Failures while posting the entry are reported to Crashes directly, never back through
 * Request, so a failing post cannot start another post.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net;
using Xamarin.Essentials;

namespace MiteDex.Services
{
    public static class LoggerService
    {
        /// <summary>
        /// Evaluated on each read, so entries carry the current email and policy number; a missing
        /// policy gives null rather than throwing.
        /// </summary>
        static private object UserInfo => new { User = AppValues.UserEmail, Policy = AppValues.Instance.PolicyDetails?.PolicyInstance?.InsuranceNumber };

        public static ILog GetLog(string className)
        {
            return new LogClass(className);
        }

        internal static void Request(string action, string note, object obj, string msg, Exception ex, string className, string methodName)
        {
            if (log)
            {
                // crashProperties goes to Crashes; logEntry copies it and adds application,
                // exception, type, device, user and version values for the server log.
                Dictionary<string, string> crashProperties = new Dictionary<string, string>
                    {
                { "Action", action }, { "Class", className }, { "JsonObj", JsonConvert.SerializeObject(obj) }, { "Message", msg ?? ex?.Message },
                        { "Method", methodName }, { "Note", note }
                    };

                // Exception is read from ex before the fallback below replaces a null ex, so calls
                // made without an exception send a null Exception value.
                Dictionary<string, string> logEntry = new Dictionary<string, string>(crashProperties) {
                    { "Application", "Mobile" }, { "Exception", ex?.GetDescription() }, { "TypeObj", obj?.GetType().Name },
                    { "Value", JsonConvert.SerializeObject(GetValue()) }, {"Version",AppHelper.Version}
                };

                try
                {
                    // Makes sure there is always an exception to hand to Crashes.TrackError, built
                    // from the action, message and note.
                    if (ex == null)
                        ex = new Exception($"Action: {action}; Message: {msg}; Note: {note}");
                    // Compares against the name LogClass.Info passes via nameof, so Info entries
                    // skip crash reporting.
                    if (action != "Info")
                        Crashes.TrackError(ex, crashProperties, new[] {
                        ErrorAttachmentLog.AttachmentWithText($"Note: {note}\nUserInfo:{AppValues.UserEmail}", "UserInfo.txt"),
                        ErrorAttachmentLog.AttachmentWithText($"{Tools.EventRec}", "RecordedEvents.txt") });
                }
                catch (Exception)
                {
                }

                // Fire-and-forget: Request returns before the post finishes, and PostJson's
                // blocking wait ties up only the pool thread.
                Task.Run(() => { PostJson("LogMobile", logEntry); });
            }
        }

        private static object GetValue()
        {
            return new { deviceInfo, UserInfo };
        }

        private static readonly Uri Client_BaseAddress = AppConstant.ServerUri("https://mobile-api.insurer.example/api/Logger/");

        /// <summary>
        /// Captured once during type initialization, then shared by every log entry and by
        /// InsuredPortalService's login request.
        /// </summary>
        public static readonly object deviceInfo = new
        {
            Device = DeviceInfo.DeviceType.ToString(),
            OS = DeviceInfo.Platform.ToString(),
            OSDevice = DeviceInfo.Idiom.ToString(),
            DeviceManufacturer = DeviceInfo.Manufacturer,
            DeviceName = DeviceInfo.Name,
            Model = DeviceInfo.Model,
            OSVersion = DeviceInfo.VersionString,
            CurrentLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName
        };

        public static bool log = true;

        private static void PostJson(string uri, Dictionary<string, string> reqObject)
        {
            Tools.NonAsync(PostJsonAsync(uri, reqObject));
        }

        private static async Task PostJsonAsync(string uri, Dictionary<string, string> reqObject)
        {
            // Attachments are built before the request so they can be sent with either failure
            // path. reqObject must contain "Value" and "Exception" keys, as Request's logEntry does.
            var attachments = new[] { ErrorAttachmentLog.AttachmentWithText(reqObject["Value"] + "\n" + reqObject["Exception"], AppConstant.ERROR_FILE_NAME) };

            try
            {
                // Default handler and timeout, with no auth headers, unlike the portal service's
                // client.
                using (var Client = new HttpClient() { BaseAddress = Client_BaseAddress })
                {
                    var content = new StringContent(JsonConvert.SerializeObject(reqObject));

                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    using (var response = await Client.PostAsync(uri, content).ConfigureAwait(false))
                    {
                        // Only exactly 200 counts as delivered; anything else is reported with the
                        // entry's properties and the error attachment.
                        if (response.StatusCode != HttpStatusCode.OK)
                            Crashes.TrackError(new Exception($"StatusCode: {response.StatusCode}"), new Dictionary<string, string>(reqObject) { { "DB Log StatusCode .ne. OK", $"Uri:{Client_BaseAddress}{uri}; StatusCode:{response.StatusCode}" } }, attachments);
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string>(reqObject) { { "DB Log Failure", $"Uri: {Client_BaseAddress}{uri}" } }, attachments);
            }
        }
    }

    /// <summary>
    /// CallerMemberName fills methodName with the calling member's name, so _Log.Info inside
    /// MakeCardPayment records "MakeCardPayment".
    /// </summary>
    class LogClass : ILog
    {
        readonly string ClassName;

        public LogClass(string className)
        {
            ClassName = className;
        }

        public void Error(string note = null, object obj = null, string msg = null, Exception ex = null, [System.Runtime.CompilerServices.CallerMemberName] string methodName = null)
        {
            LoggerService.Request(nameof(Error), note, obj, msg, ex , ClassName, methodName);
        }

        public void Info(string note = null, object obj = null, string msg = null, [System.Runtime.CompilerServices.CallerMemberName] string methodName = null)
        {
            LoggerService.Request(nameof(Info), note, obj, msg, null, ClassName, methodName);
        }

        public void Warn(string note = null, object obj = null, string msg = null, Exception ex = null, [System.Runtime.CompilerServices.CallerMemberName] string methodName = null)
        {
            LoggerService.Request(nameof(Warn), note, obj, msg, ex, ClassName, methodName);
        }
    }
}
