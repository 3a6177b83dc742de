/*
 * Posts card details to an external card-save endpoint and returns the parsed response. SaveCard
 * passes an empty relative path, so the request targets Client_BaseAddress itself. GetClient picks
 * the platform handler the same way the insured portal service does, but adds no headers or
 * timeout. PostJson blocks on PostJsonAsync through Tools.NonAsync; the result is default on a
 * non-success status or an exception, and any exception is kept in the static ServiceException.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MiteDex.Helper;
using MiteDex.Interfaces.External;
using MiteDex.Interfaces.Internal;
using MiteDex.Models.Payment.OneInc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace MiteDex.Services
{
    public class OneIncService : IOneIncServices
    {
        static readonly ILog _Log = LoggerService.GetLog(nameof(OneIncService));
        public Uri Client_BaseAddress { get; }
        public static Exception ServiceException { get; set; }

        public OneIncService()
        {
            // A full endpoint path rather than a folder: it has no trailing slash, and SaveCard's
            // empty uri resolves to it unchanged.
            Client_BaseAddress = AppConstant.ServerUri("https://portalone.processonepayments.com/api/api/Card/Save");
        }

        public Dict SaveCard(OneInc oneInc)
        {
            return PostJson<Dict>("", oneInc);
        }

        /// <summary>
        /// No Timeout is set, so HttpClient's default of 100 seconds applies.
        /// </summary>
        HttpClient GetClient()
        {
            if (!Tools.IsAndroid)
                return new HttpClient(DependencyService.Get<ICommon>().HttpMessageHandler)
                {
                    BaseAddress = Client_BaseAddress
                };
            return new HttpClient()
            {
                BaseAddress = Client_BaseAddress
            };
        }

        private Res PostJson<Res>(string uri, object reqObject, Action<HttpClient> action = null)
        {
            return Tools.NonAsync(PostJsonAsync<Res>(uri, reqObject, action));
        }

        private async Task<Res> PostJsonAsync<Res>(string uri, object reqObject, Action<HttpClient> action = null)
        {
            Res res = default;
            ServiceException = null;

            try
            {
                using (var Client = GetClient())
                {
                    action?.Invoke(Client);
                    var content = new StringContent(Tools.ObjToJson(reqObject));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    // ConfigureAwait(true) resumes on the captured context, unlike the portal
                    // service, which passes false.
                    using var response = await Client.PostAsync(uri, content).ConfigureAwait(true);

                    if (response.IsSuccessStatusCode)
                    {
                        string json = await response.Content.ReadAsStringAsync().ConfigureAwait(true);
                        // Only the status goes to the log server: the body holds the saved card's token.
                        _Log.Info($"StatusCode: {response.StatusCode}; uri: {Client.BaseAddress}");
                        res = Tools.JsonToObj<Res>(json);
                    }
                    else
                        _Log.Warn($"StatusCode: {response.StatusCode}; uri: {Client.BaseAddress}");
                }
            }
            catch (Exception exception)
            {
                ServiceException = exception;
                // No log call here is given the request object, so its fields never reach a log
                // entry.
                _Log.Error($"uri: {Client_BaseAddress}", ex: exception);
            }

            return res;
        }
    }
}
