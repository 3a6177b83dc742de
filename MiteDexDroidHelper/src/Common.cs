/*
 * Supplies the Android ICommon service, registered for Xamarin.Forms DependencyService lookup. It
 * provides an HTTP handler whose certificate check passes only when the platform reports no TLS
 * policy errors. It also provides a cookie-clearing routine that first deletes the temp directory
 * and then removes all WebView cookies. Failures in either step are logged rather than thrown.
 */
using Android.App;
using Android.Webkit;
using MiteDex.Interfaces.External;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Android.Content;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(MiteDex.Droid.Helper.Common))]
namespace MiteDex.Droid.Helper

{
    public class Common : ICommon
    {
        private Context context = Application.Context;
        private static readonly ILog _Log = LoggerService.GetLog("Common");

        /// <summary>
        /// This is an expression-bodied property, so each read builds a new handler.
        /// </summary>
        public HttpMessageHandler HttpMessageHandler => new HttpClientHandler
        {
            ServerCertificateCustomValidationCallback = (sender, cert, chain, sslPolicyError) => {
                
                // For example, a host name mismatch or an untrusted chain sets a nonzero flag, and
                // the connection is refused.
                if (sslPolicyError == SslPolicyErrors.None)
                {
                    return true;
                }
                return false;
            }
        };
        public void ClearCookies()
        {
            ClearCache();
            try
            {
                // With a null callback, removal proceeds without any completion notice.
                CookieManager.Instance.RemoveAllCookies(null);
            }
            catch (Exception ex)
            {
                _Log.Error("While clearing Android cookies", ex: ex);
            }
        }
        private void ClearCache()
        {
            try
            {
                var dir = Path.GetTempPath();
                if (Directory.Exists(dir))
                {
                    // The recursive delete removes the temp directory itself, not just its
                    // contents. If it throws, the error is logged and ClearCookies still goes on
                    // to remove cookies.
                    Directory.Delete(dir, true);
                }
            }
            catch (Exception ex)
            {
                _Log.Error("While clearing Android cache", ex: ex);
            }
        }
    }
}
