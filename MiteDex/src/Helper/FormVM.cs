/*
 * Wraps service calls for view models. Each call shows a busy indicator and stops with an alert
 * when the device lacks full Internet access. It then runs the service delegate, turns a null,
 * error-flagged or exception-carrying response into a translated alert plus a log entry, and hides
 * the indicator again. The first CallService overload takes ServiceResponse-wrapped results and
 * also tracks hasError and the calling method; the second takes Dict results and checks only for
 * null. Both return default(T) on any failure, so callers treat a default result as failure.
 */
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Models;
using MiteDex.Services;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;

namespace MiteDex.Helper
{
    public class FormVM : BaseViewModel
    {
        /// <summary>
        /// Reset at the start of the ServiceResponse overload of CallService and set to true only
        /// when the response's Data is null; an error response or an exception leaves it false, so
        /// it tells an empty payload apart, not a failed call.
        /// </summary>
        public bool hasError;
        /// <summary>
        /// Static, so it holds the caller name of the most recent ServiceResponse call across every
        /// FormVM instance; every log line in this class reads it to name the last call.
        /// </summary>
        private static string _parentMethod;
        private static readonly ILog _Log = LoggerService.GetLog(nameof(FormVM));
        public static IInsuredServices InsuredPortalService { get; internal set; }

        /// <summary>
        /// Titles of the claim's person forms, as their view models' GetTitle returns them.
        /// </summary>
        public static class FM
        {
            public const string DRIVER = "Driver";
            public const string PASSENGER = "Passenger";
            public const string WITNESS = "Witness";
            /// <summary>
            /// The injury form's title is "Person", not "Injury", so code comparing titles must use
            /// this constant rather than the field name.
            /// </summary>
            public const string INJURY = "Person";
        }

        /// <summary>
        /// calls the service function and returns the service response data.
        /// </summary>
        /// <typeparam name="T">data type</typeparam>
        /// <param name="serviceFunc">service to call.</param>
        /// <param name="loading">loading message to show for waiting.</param>
        /// <param name="success">messaage to show when service successes.</param>
        /// <param name="error">message to show when service fails.</param>
        /// <param name="successAction">action to call when service is success.</param>
        /// <param name="parentMethod">method who calls the services. just to know where it is called. no usefullness.</param>
        /// <param name="logMsg">message to log when service fails or bad reponse.</param>
        /// <returns>response data</returns>
        public T CallService<T>(Func<ServiceResponse<T>> serviceFunc, string loading = null, string success = null,
            string error = null, Action successAction = null, [CallerMemberName] string parentMethod = null, string logMsg= null)
        {
            // Cleared first so a value from an earlier call does not carry into this one; only
            // CheckedServiceData sets it back to true.
            hasError = false;
            _parentMethod = parentMethod;

            ShowActivityIndicator(true, loading);

            // Without Internet access the alert is shown, the delegate is never invoked and
            // execution drops to the hide-and-return-default steps at the end.
            if (CheckInternetConnectivity())
            {
                try
                {
                    ServiceResponse<T> serviceResponse = serviceFunc.Invoke();
                    // Overload resolution picks the ServiceResponse<T> version of
                    // CheckErrorInResponse as the more specific match; it returns true after it
                    // has already shown the alert, so the failure path only needs to fall through.
                    if (!CheckErrorInResponse(serviceResponse, error, logMsg))
                    {
                        
                        // The success text and successAction both run before Data is checked, so
                        // they still run when Data turns out to be null.
                        SetSuccessMessage(success);

                        successAction?.Invoke();

                        // On this path the indicator is hidden by the callback passed to With,
                        // because the return skips the hide at the end of the method.
                        return CheckedServiceData(serviceResponse.Data).With(_ =>
                        {
                            ShowActivityIndicator(false);
                        });
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the delegate or the success steps lands here; the
                    // indicator text switches to the failed message, the indicator is then hidden
                    // below and the caller receives default(T).
                    _Log.Error("Last Call: " + GetType().Name + ", " + _parentMethod, null, null, e);
                    SetFailedMessage();
        }
    }

            ShowActivityIndicator(false);
            return default(T);
        }

        /// <summary>
        /// Dict-based variant: it neither resets hasError nor records the caller, so its log lines
        /// show the _parentMethod of the last ServiceResponse call. Only a null result counts as an
        /// error, and there is no success message or success action.
        /// </summary>
        public T CallService<T>(Func<T> func, string loading = null, string error = null, string logMsg = null
            ) where T : Dict
        {
            ShowActivityIndicator(true, loading);

            if (CheckInternetConnectivity())
            {
                try
            {
                    T response = func.Invoke();
                    // T is bound to a Dict type, so the generic CheckErrorInResponse<T>(T) is
                    // chosen here, which tests only for null.
                    if (!CheckErrorInResponse(response, error, logMsg))
                    {
                        
                        return ((T)Convert.ChangeType(response, typeof(T))).With(_ =>
                        {
                            ShowActivityIndicator(false);
                        });
                    }
                }
                catch (Exception e)
                {
                    SetFailedMessage();
                    _Log.Error("Last Call: " + GetType().Name + ", " + _parentMethod, null, null, e);
                }
            }

            ShowActivityIndicator(false);
            return default(T);
        }

        /// <summary>
        /// show/hide activity indicator
        /// </summary>
        /// <param name="show"></param>
        /// <param name="loadingMessage"></param>
        public void ShowActivityIndicator(bool show = true, string loadingMessage = null, [CallerMemberName] string caller = null)
        {
            try
            {
                // Visibility is set before the text, and the text is always set, falling back to
                // the translated L_Loading key; a hide call with no message therefore also resets
                // the text to the loading text.
                ActivityIndicator.Instance.Update(show);
                ActivityIndicator.Instance.Update(loadingMessage == null? Tools.Translate("L_Loading") : Tools.Translate(loadingMessage));
            }
            catch (Exception e)
            {
                _Log.Error("Parent method: " + caller, null, null, e);
            }
        }

        /// <summary>
        /// Every branch returns the same ChangeType conversion of data; only the null branch
        /// differs, by setting hasError and logging that Data was null.
        /// </summary>
        T CheckedServiceData<T>(T data)
        {
            ///if data is bool(success) convert
            ///if data is string/list
            return (data is null) ? (T)Convert.ChangeType(data, typeof(T)).With(_ =>
            {
                hasError = true;
                _Log.Error("serviceResponse.Data was null; LastCall: " + GetType().Name + ", " + _parentMethod);
            }) :
            (data is bool) ? (T)Convert.ChangeType(data, typeof(T)) :
            (T)Convert.ChangeType(data, typeof(T))
                ;
        }

        /// <summary>
        /// Used for plain results such as Dict, where only null counts as an error. A recorded
        /// ServiceException replaces any caller message with the generic service-error text;
        /// otherwise a caller message wins over the not-responding text and is shown as passed,
        /// without translation.
        /// </summary>
        bool CheckErrorInResponse<T>(T serviceResponse, string message = null, string logMsg = null)
        {
            if (serviceResponse is null)
            {
                if (OneIncService.ServiceException != null)
                {
                    message = Tools.Translate("L_Error_Service");
                    logMsg = "There was an error while connecting to the service. Please try later.";
                }
                else if (message is null)
                {
                    message = Tools.Translate("L_Error_Service_not_responding");
                    logMsg = "Services not responding. Please try again.";
                }

                return DisplayFailedAlert(message, logMsg);
            }

            return false;
        }

        /// <summary>
        /// Checks in a fixed order, null response, then HasError, then HasException, and reports
        /// only the first that applies, returning true after the alert; a response with none of
        /// these passes with false.
        /// </summary>
        bool CheckErrorInResponse<T>(ServiceResponse<T> serviceResponse, string message = null, string logMsg = null)
        {
            if (serviceResponse is null)
            {
                if (Services.InsuredPortalService.ServiceException != null)
                {
                    message = Tools.Translate("L_Error_Service");
                    logMsg = "There was an error while connecting to the service. Please try later.";
                }
                else if (message is null)
                {
                    message = Tools.Translate("L_Error_Service_not_responding");
                    logMsg = "Services not responding. Please try again.";
                }

                return DisplayFailedAlert(Tools.Translate(message), logMsg);
            }
            else if (serviceResponse.HasError)
            {
                // Server text comes first and the caller's translated message follows after a
                // space; with ErrorMessage "Card declined" and no caller message the alert reads
                // "Card declined " with a trailing space.
                message = serviceResponse.ErrorMessage + " " + ((message != null) ? Tools.Translate(message) : null);
                logMsg = serviceResponse.ErrorMessage + " " + logMsg;

                return DisplayFailedAlert(message , logMsg);
            }
            else if (serviceResponse.HasException)
            {
                // The exception text is searched for the substring InternalServerError; a match
                // uses the not-responding texts and drops the caller message, while anything else
                // puts the translated L_Something_went_wrong text in front of it.
                if (serviceResponse.Exception.Contains("InternalServerError"))
                {
                    message = Tools.Translate("L_Error_Service_not_responding");
                    logMsg = "Services not responding. Please try again.";
                }
                else
                {
                    message = Tools.Translate("L_Something_went_wrong") + " " + (message != null ? Tools.Translate(message) : null);
                    logMsg = "Something went wrong. " + logMsg;
                }

                // Logged as a warning with the raw exception text, in addition to the info entry
                // that DisplayFailedAlert writes.
                _Log.Warn("serviceResponse.HasException: " + serviceResponse.Exception + ", Last Call: " + GetType().Name + ", " + _parentMethod, null, logMsg);

                return DisplayFailedAlert(message, logMsg);
            }
            return false;
        }

        bool CheckInternetConnectivity()
        {
            // Only full Internet access passes; None, Local, ConstrainedInternet and Unknown all
            // show the translated no-internet alert and return false.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                Tools.DisplayAlert(Tools.Translate("L_Error_Internet"), "L_Attention", "L_OK");
                return false;
            }
            return true;
        }

        bool DisplayFailedAlert(string message, string logMsg)
        {
            _Log.Info("Last Call: " + GetType().Name + ", " + _parentMethod, null, logMsg);
            Tools.DisplayAlert(message, "L_Attention", "L_OK");            

            // Always true, so CheckErrorInResponse can return this result directly as its
            // has-error answer.
            return true; /*has error*/
        }

        void SetFailedMessage()
        {
            // Only changes the indicator text; the calling method hides the indicator afterwards.
            ActivityIndicator.Instance.Update(Tools.Translate("L_Failed"));
        }

        void SetSuccessMessage(string message=null)
        {
            // A null message falls back to the L_Success key; any other value is treated as a
            // translation key.
            ActivityIndicator.Instance.Update(message == null ? Tools.Translate("L_Success") : Tools.Translate(message));
        }
    }
}
