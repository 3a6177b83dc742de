/*
 * Wraps the insured portal's user API: each public method names an endpoint and a request object,
 * and every one except MakePaymentRequest goes through PostJson, which blocks on PostJsonAsync.
 * Each call builds a fresh HttpClient in GetClient, whose headers carry a time-stamped value from
 * GetToken built on the static Token that LoginUser stores; until a login succeeds, that value has
 * no login part. A failure shows up in two ways: the returned value is the type's default, and the
 * static Unauthorized, ServiceException and ExceptionThrown properties are set, shared across all
 * instances. An optional log object lets a caller send a masked copy of a sensitive request to
 * LoggerService instead of the real one.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MiteDex.Helper;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.External;
using MiteDex.Interfaces.Internal;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;
using MiteDex.Models.InsuredPortal.Claims;
using MiteDex.Models.InsuredPortal.Notifications;
using MiteDex.Models.Payment;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace MiteDex.Services
{
    public class InsuredPortalService : IInsuredServices
    {
        /// <summary>
        /// Created with the class name, so every entry LoggerService records carries
        /// "InsuredPortalService" as its Class.
        /// </summary>
        private static readonly ILog _Log = LoggerService.GetLog(nameof(InsuredPortalService));
        public Uri Client_BaseAddress { get; }

        private string _tk;
        /// <summary>
        /// These flags are static, so one request's outcome is seen, and overwritten, by any other
        /// request on any instance or thread; read them right after the call returns.
        /// </summary>
        public static bool ExceptionThrown { get; set; }
        public static Exception ServiceException { get; set; }
        /// <summary>
        /// Set for any response the request path treats as failed, whatever the status code, and
        /// cleared at the start of each request.
        /// </summary>
        public static bool Unauthorized { get; private set; }

        private const string APIVersion = "1";
        /// <summary>
        /// Written only by LoginUser from the login response; it is null before login or after a
        /// login that returned no data, and GetToken then prints it as nothing.
        /// </summary>
        private static string Token;

        /// <summary>
        /// The UTC moment GetToken last stamped; PostJsonAsync prints it when a POST fails, so the
        /// log shows the time sent in the header.
        /// </summary>
        private DateTime _time;

        public InsuredPortalService()
        {
            // Endpoint names such as "LogIn" are resolved against this base, which ends in a
            // slash, so they are appended after "Users/".
            Client_BaseAddress = AppConstant.ServerUri("https://mobile-api.insurer.example/api/Users/");
        }

        public ServiceResponse<EmailSubscription> AddOrUpdateEmail(object emailsubscription)
        {
            return PostJson<ServiceResponse<EmailSubscription>>("PostEmail", emailsubscription);
        }

        public ServiceResponse<PhoneSubscription> AddOrUpdatePhone(object phonesubscription)
        {
            return PostJson<ServiceResponse<PhoneSubscription>>("PostPhone", phonesubscription);
        }

        public ServiceResponse<SmsSubscription> AddOrUpdateSms(object smsSubscription)
        {
            return PostJson<ServiceResponse<SmsSubscription>>("PostSms", smsSubscription);
        }

        public ServiceResponse<TransferPolicy> AddPolicy(string policyNumber, string zipCode)
        {
            return PostJson<ServiceResponse<TransferPolicy>>("TransferPolicy", new { policyNumber, zipCode });
        }

        public ServiceResponse DeleteEmail(object emailsubscription)
        {
            return PostJson<ServiceResponse>("DeleteEmail", emailsubscription);
        }

        public ServiceResponse DeletePhone(object phonesubscription)
        {
            return PostJson<ServiceResponse>("DeletePhone", phonesubscription);
        }

        public ServiceResponse DeleteSms(object smsSubscription)
        {
            return PostJson<ServiceResponse>("DeleteSms", smsSubscription);
        }

        public ServiceResponse<byte[]> GetClaimsDocument(string claimsReportId)
        {
            return PostJson<ServiceResponse<byte[]>>("GetClaimsDocument", new { claimsReportId });
        }

        public ServiceResponse<Subscription> GetNotificationSettings()
        {
            return PostJson<ServiceResponse<Subscription>>("GetNewNotifications", null);
        }

        public ServiceResponse<PolicyDetails> GetPolicy(SqlRec sqlRec = null)
        {
            return PostJson<ServiceResponse<PolicyDetails>>("GetPolicy", sqlRec);
        }

        public ServiceResponse<byte[]> GetPolicyDocument(string documentId)
        {
            return PostJson<ServiceResponse<byte[]>>("GetPolicyDocument", new { documentId });
        }

        /// <summary>
        /// The fourth argument is what gets logged on failure: the password becomes as many
        /// asterisks as it has characters, or one asterisk when null or empty, so "abc" logs as
        /// "***".
        /// </summary>
        public ServiceResponse<LoginData> LoginUser(string userName, string password)
        {
            var res = PostJson<ServiceResponse<LoginData>>(
                "LogIn",
                new
                {
                    userName = userName,
                    password = password,
                    preferences = new
                    {
                        myLanguage = UserAppPreference.Language,
                        deviceStyle = UserAppPreference.Theme.ToString(),
                        rateApp = UserAppPreference.RateApp
                    },
                    appVersion = AppHelper.Version,
                    deviceInfo = LoggerService.deviceInfo
                },
                null,
                new { userName = userName, password = new string('*', string.IsNullOrEmpty(password) ? 1 : password.Length) }
            );
            // Stored even when the login failed, in which case Token becomes null and later
            // headers carry only the time-based parts.
            Token = res?.Data?.FalconToken;

            return res;
        }

        public async Task<ServiceResponse<LoginData>> LoginUserAsync(string userName, string password)
        {
            // Runs the blocking LoginUser on a thread-pool thread, so an awaiting caller's thread
            // is not held for the request.
            return await Task.Run(() => LoginUser(userName, password));
        }

        public ServiceResponse LogoutUser()
        {
            return PostJson<ServiceResponse>("LogOut", null);
        }

        public async Task<ServiceResponse> LogoutUserAsync()
        {
            return await Task.Run(() => LogoutUser());
        }

        public ServiceResponse<PolicyInstance> MakeCardPayment(string insuranceNumber, decimal amountToPay, Card card)
        {
            // Adds to the shared event trail that LoggerService attaches as RecordedEvents.txt
            // when it reports errors.
            Tools.EventRec += $"\nTime: {DateTime.Now}; IPService MakeCardPayment();";

            object req = new
            {
                insuranceNumber = insuranceNumber,
                amountToPay = amountToPay,
                card = card
            };

            // logReq leaves out the card and serves both the Info entry below and the failure log
            // in PostJsonAsync, so card data reaches neither.
            object logReq = new
            {
                insuranceNumber = insuranceNumber,
                amountToPay = amountToPay
            };

            // Info entries are posted to the log server but skip crash reporting, per
            // LoggerService.Request.
            _Log.Info(null, logReq);

            return PostJson<ServiceResponse<PolicyInstance>>("MakePaymentCC", req, null, logReq);
        }

        /// <summary>
        /// Same shape as MakeCardPayment, but amountToPay travels as a string and the logged copy
        /// omits the EFT details.
        /// </summary>
        public ServiceResponse<PolicyInstance> MakeEFTPayment(string insuranceNumber, string amountToPay, EFT eft)
        {
            return PostJson<ServiceResponse<PolicyInstance>>("MakePaymentEFT"
                , new
                {
                    insuranceNumber = insuranceNumber,
                    amountToPay = amountToPay,
                    eft = eft
                }
                , null
                , new
                {
                    insuranceNumber = insuranceNumber,
                    amountToPay = amountToPay
                }
            );
        }

        /// <summary>
        /// The logged copy drops the token, card and EFT objects, keeping only the policy, amount
        /// and payment type.
        /// </summary>
        public ServiceResponse MakePayment(string token, string policyNumber, decimal amountToPay, string paymentType, Card creditCard, EFT eFT)
        {
            return PostJson<ServiceResponse>("MakePayment"
                , new
                {
                    token = token,
                    policyNumber = policyNumber,
                    amountToPay = amountToPay,
                    _PaymentType = paymentType,
                    CreditCard = creditCard,
                    EFT = eFT
                }
                , null
                , new
                {
                    policyNumber = policyNumber,
                    amountToPay = amountToPay,
                    _PaymentType = paymentType
                }
            );
        }

        public ServiceResponse<string> MakePaymentRequest()
        {
            return GetJson<ServiceResponse<string>>("MakePaymentRequest");
        }

        /// <summary>
        /// Uses the same endpoint name as MakePaymentRequest; only the verb (POST with no body
        /// object here, GET there) and the expected response type differ.
        /// </summary>
        public ServiceResponse OneIncSaveCard()
        {
            return PostJson<ServiceResponse>("MakePaymentRequest", null);
        }

        public ServiceResponse RegisterUser(string username, string password, string policyNumber, string zipCode)
        {
            // The masked copy reads password.Length directly, so a null password throws
            // NullReferenceException here, before any request is made.
            return PostJson<ServiceResponse>("Register", new { username = username, password = password, policyNumber = policyNumber, zipCode = zipCode },
                null, new { username = username, password = new string('*', password.Length), policyNumber = policyNumber, zipCode = zipCode });
        }

        public ServiceResponse RemovePhoto(object picture)
        {
            return PostJson<ServiceResponse>("RemovePhoto", picture);
        }

        public ServiceResponse RemovePhotos(object pictures)
        {
            return PostJson<ServiceResponse>("RemovePhotos", pictures);
        }

        public ServiceResponse<LoginData> ResetPassword(string emailAddress, string temporaryPassword, string newPassword)
        {
            // temporaryPassword is masked with the null-tolerant rule, but newPassword uses Length
            // directly, so a null newPassword throws before the request is sent.
            return PostJson<ServiceResponse<LoginData>>("ResetPassword",
                new { emailAddress = emailAddress, temporaryPassword = temporaryPassword, newPassword = newPassword },
                null, new { emailAddress = emailAddress, temporaryPassword = new string('*', string.IsNullOrEmpty(temporaryPassword) ? 1 : temporaryPassword.Length), newPassword = new string('*', newPassword.Length) });
        }

        public ServiceResponse SendResetPasswordEmail(string email)
        {
            return PostJson<ServiceResponse>("SendResetPassword", new { email = email });
        }

        public ServiceResponse<string> SubmitClaimsDocument(PreliminaryClaimReportInfo newClaim)
        {
            return PostJson<ServiceResponse<string>>("SubmitClaimsDocument", newClaim);
        }

        public ServiceResponse UploadPhoto(object picture)
        {
            return PostJson<ServiceResponse>("UploadPhoto", picture);
        }

        #region Private methods

        /// <summary>
        /// Non-Android platforms use the message handler from the platform's ICommon
        /// implementation, while Android uses HttpClient's default. Both get a 30-minute timeout
        /// and headers built with a new GetToken value, so each client carries a fresh timestamp.
        /// </summary>
        private HttpClient GetClient()
        {
            if (!Tools.IsAndroid)
                return new HttpClient(DependencyService.Get<ICommon>().HttpMessageHandler)
                {
                    BaseAddress = Client_BaseAddress,
                    Timeout = TimeSpan.Parse("00:30:00")
                }.With(c => Tools.CreateHeaders(c, GetToken(), APIVersion));
            return new HttpClient()
            {
                BaseAddress = Client_BaseAddress,
                Timeout = TimeSpan.Parse("00:30:00")
            }.With(c => Tools.CreateHeaders(c, GetToken(), APIVersion));
        }

        /// <summary>
        /// Blocking wrapper over GetJsonAsync via Tools.NonAsync; only MakePaymentRequest calls it.
        /// </summary>
        private Res GetJson<Res>(string uri, Action<HttpClient> action = null)
        {
            return Tools.NonAsync(GetJsonAsync<Res>(uri, action));
        }

        /// <summary>
        /// Differs from PostJsonAsync in three ways: any 2xx status counts as success, a failed
        /// status logs only the uri with no request object, and an exception also sets
        /// ExceptionThrown.
        /// </summary>
        private async Task<Res> GetJsonAsync<Res>(string uri, Action<HttpClient> action = null)
        {
            Res res;
            
            // Clears the flags from an earlier call; ExceptionThrown is left as it was.
            Unauthorized = false;
            res = default;
            ServiceException = null;
            
            try
            {
                using (HttpClient Client = GetClient())
                {
                    // Runs after the default headers are set, so a caller's action can override
                    // them.
                    action?.Invoke(Client);
                    using (var response = await Client.GetAsync(uri).ConfigureAwait(false))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                            res = Tools.JsonToObj<Res>(json);
                        }
                        else
                        {
                            // Any non-success status sets Unauthorized, and res stays at its
                            // default.
                            Unauthorized = true;

                            _Log.Info("uri:" + uri, null, null);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception is kept for callers and logged as an error; res is still default
                // on return.
                ServiceException = exception;
                _Log.Error("uri:" + uri, null, null, exception);
                ExceptionThrown = true;
            }

            return res;
        }

        /// <summary>
        /// Builds "&lt;Token&gt;-&lt;HHHH&gt;-&lt;DDD&gt;". HHHH is the low 16 bits of whole
        /// seconds in the current UTC tick count, XORed with 0x5372 and printed as four uppercase
        /// hex digits. DDD is the sum of all character codes of the first two parts, modulo 977,
        /// zero-padded. In the middle expression / binds tightest, then &amp;, then ^, so masking
        /// happens before the XOR.
        /// </summary>
        private string GetToken()
        {
            _time = DateTime.UtcNow;

            // With Token null the text starts with "-"; when the masked seconds are zero, the XOR
            // gives 0x5372 and the text is "-5372".
            var txt = $"{Token}-{unchecked(_time.Ticks / TimeSpan.TicksPerSecond & 0xffff ^ 0x5372):X4}";
            var sum = 0;

            foreach (var c in txt)
                sum += c;

            // sum % 977 falls in 0..976, so D3 always gives three digits; a sum of 1000 gives 23,
            // printed "023".
            _tk = $"{txt}-{sum % 977:D3}";

            return _tk;
        }

        /// <summary>
        /// Blocking wrapper used by every public method except MakePaymentRequest.
        /// </summary>
        private Res PostJson<Res>(string uri, object reqObject, Action<HttpClient> action = null, object logObj = null)
        {
            return Tools.NonAsync(PostJsonAsync<Res>(uri, reqObject, action, logObj));
        }

        /// <summary>
        /// Returns the deserialized body only for status 200; any other status, including other 2xx
        /// codes, leaves the result at default and sets Unauthorized.
        /// </summary>
        private async Task<Res> PostJsonAsync<Res>(string uri, object reqObject, Action<HttpClient> action = null, object logObj = null)
        {
            // These breadcrumbs show, in a crash report's RecordedEvents.txt, how far a request
            // got.
            Tools.EventRec += $"\nTime: {DateTime.Now}; In PostJsonAsync<Res> for uri: {uri};";

            Res res = default;
            Unauthorized = false;
            ServiceException = null;

            try
            {
                using (var Client = GetClient())
                {
                    action?.Invoke(Client);
                    var content = new StringContent(Tools.ObjToJson(reqObject));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    Tools.EventRec += $"\nTime: {DateTime.Now}; Before Client.PostAsync() for uri: {uri};";
                    // The using declaration disposes the response when the client's using block
                    // ends.
                    using var response = await Client.PostAsync(uri, content).ConfigureAwait(false);

                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        Tools.EventRec += $"\nTime: {DateTime.Now}; StatusCode OK for uri: {uri};";

                        string json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                        res = Tools.JsonToObj<Res>(json);
                    }
                    else
                    {
                        Tools.EventRec += $"\nUnauthorized for uri: {uri}; Time: {DateTime.Now}";

                        Unauthorized = true;
                        // Logs logObj when one is given, so masked copies stand in for passwords
                        // and payment details; BaseAddress plus uri shows the full endpoint.
                        _Log.Info($"StatusCode: {response.StatusCode}; uri: {Client.BaseAddress}{uri}; Utc.Now: {_time}", logObj ?? reqObject);
                    }
                }
            }
            catch (TaskCanceledException exception)
            {

                Tools.EventRec += $"\nTime: {DateTime.Now}; TaskCanceledException for uri: {uri};";

                ServiceException = exception;
                // A timeout (after 30 minutes) or a cancellation lands here and is logged as a
                // warning rather than an error; neither catch path sets ExceptionThrown.
                _Log.Warn($"uri: {uri}; IsCancellationRequested: {exception.CancellationToken.IsCancellationRequested}", logObj ?? reqObject, null, exception);
            }
            catch (Exception exception)
            {
                Tools.EventRec += $"\nTime: {DateTime.Now}; Exception for uri: {uri};";

                ServiceException = exception;
                _Log.Error("uri: " + uri, logObj ?? reqObject, null, exception);
            }

            // Default (null for reference types) on every failure path, so callers must check it
            // before use.
            return res;
        }

        #endregion
    }
}
