/*
 * Holds app-wide constants: theme and file names, per-platform keys, short font-family aliases,
 * support phone numbers, layout numbers, names of attachment files for error reports, and service
 * addresses. ServerUri builds a Uri from one of these addresses, reading MITEDEX_SERVER on every
 * call; an unset or empty variable leaves the address as it is.
 */
namespace MiteDex.Helper
{
    public static class AppConstant
    {
        public const string THEME = "prod";
        public const string USER = "Username.json";
        public const string iOS_KEY = "<IOS_APP_CENTER_SECRET>;";
        public const string DROID_KEY = "<ANDROID_APP_CENTER_SECRET>;";
        public const string FONT_AWESOME = "FA";
        public const string FONT_AWESOME_SOLID = "FAS";
        public const string FONT_AWESOME_REGULAR = "FAR";
        public const string FONT_AWESOME_BRAND = "FAB";
        public const string FONT_AWESOME_FREE_SOLID = "FAFS";
        public const string FONT_AWESOME_PRO_LIGHT = "FAPL";

        #region Phone Numbers

        public const string PHONE_NUMBER_GENERAL = "(800) 555-0100";
        public const string PHONE_NUMBER_CLAIMS = "(555) 555-0101";
        public const string PHONE_NUMBER_BILLING = "(555) 555-0102";

        #endregion

        #region Layout Values

        public const int PASSWORD_LEN = 6;
        public const double LABEL_PADDING = 1;
        public const double FONT_SIZE = 1;

        #endregion

        #region AppCenter Errors

        public const string INFO_ATTACHMENT = "UserInfo.txt";
        public const string ERROR_FILE_NAME = "CustomCrashProperties.txt";
        public const string EVENTS_ATTACHMENT = "RecordedEvents.txt";

        #endregion

        #region API

        /// <summary>
        /// Base address of the mobile API; through ServerUri it keeps only its path and query, so a
        /// MITEDEX_SERVER value supplies scheme, host and port.
        /// </summary>
        public const string API_URL = "https://mobile-api.policyportal.example";

        #endregion

        #region One Inc.

        /// <summary>
        /// Its path starts with a slash, so when ServerUri resolves it against a MITEDEX_SERVER
        /// value, any path in that value is replaced rather than appended to.
        /// </summary>
        public const string ONE_INC_URL = "https://portalone.processonepayments.com/api/api/Card/Save";

        #endregion

        /// <summary>
        /// A server's address. The setting MITEDEX_SERVER (scheme, host and port), when set, takes
        /// the place of the address's own host, so the app can be pointed at another machine.
        /// </summary>
        public static System.Uri ServerUri(string address) =>
            System.Environment.GetEnvironmentVariable("MITEDEX_SERVER") is string server && server.Length > 0
                ? new System.Uri(new System.Uri(server), new System.Uri(address).PathAndQuery)
                : new System.Uri(address);
    }
}
