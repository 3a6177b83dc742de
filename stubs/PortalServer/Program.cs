// Stand-in for the insurer's portal API, log and card-save servers (working replacement, in-memory).
//
// Routes (all on 127.0.0.1 only):
//   POST /api/Users/<Name>, GET /api/Users/MakePaymentRequest   portal API (Token header, ServiceResponse envelope)
//   POST /api/Logger/LogMobile                                 log endpoint (appends to PORTAL_LOG_FILE, default portal-log.txt)
//   POST /api/api/Card/Save                                    card-save endpoint (needs a session key from MakePaymentRequest)
//
// Seeded accounts and policies (seed.json, copied beside the program):
//   demo@example.com / Passw0rd!   owns 6100100001 (active, IL, ZIP 60610, two vehicles; ID cards of this term and the last)
//                                   and 6100100003 (cancelled non-owner policy, IL, ZIP 62704)
//   6100100002 (active, CO, ZIP 80202; declarations and amended declarations) has no account: link it with Register
//                                   or Add policy (policy number + ZIP).
//   6100100004 (active non-owner, IL, ZIP 60611) has no account either.
//   Test cards: 4111111111111111 (Visa), 5555555555554444 (MasterCard), 378282246310005 (Amex), 6011111111111117 (Discover).
//   A reset-password request prints the temporary password on this console.
//
// Start: dotnet run --project stubs/PortalServer [-- --urls http://127.0.0.1:5080]; in-process: var host = PortalServer.Program.Start("http://127.0.0.1:0"); ... await host.StopAsync();
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PortalServer
{
    /// <summary>
    /// A running server: its address (the real port when started on port 0) and its in-memory state.
    /// </summary>
    public sealed class PortalHost : IAsyncDisposable
    {
        internal PortalHost(WebApplication app, PortalState state)
        {
            App = app;
            State = state;
        }

        public WebApplication App { get; }
        public PortalState State { get; }
        public string Url => App.Urls.FirstOrDefault();

        public Task StopAsync() => App.StopAsync();

        public async ValueTask DisposeAsync()
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }
    }

    public static class Program
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public static void Main(string[] args)
        {
            var host = Start(Arg(args, "--urls") ?? DefaultUrl);
            Console.WriteLine($"PortalServer listening on {host.Url} (log file: {host.State.LogFile}); press Ctrl+C to stop.");
            host.App.WaitForShutdown();
        }

        /// <summary>
        /// Starts the server on 127.0.0.1 at the port of <paramref name="url"/> (port 0 picks a free port) with the
        /// data of seed.json beside the program and returns once it listens.
        /// </summary>
        public static PortalHost Start(string url = DefaultUrl)
        {
            var uri = new Uri(url);
            var state = new PortalState(Path.Combine(AppContext.BaseDirectory, "seed.json"),
                Environment.GetEnvironmentVariable("PORTAL_LOG_FILE") ?? "portal-log.txt");
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{uri.Port}");
            builder.WebHost.ConfigureKestrel(k => k.Limits.MaxRequestBodySize = 100 * 1024 * 1024);
            var app = builder.Build();

            app.Use(async (ctx, next) =>
            {
                await next();
                Console.WriteLine($"{ctx.Request.Method} {ctx.Request.Path} {ctx.Response.StatusCode}");
            });
            app.MapPost("/api/Users/{name}", ctx => Reply(ctx, state, (s, body) => s.Users(Name(ctx), ctx.Request.Headers["Token"], body, false)));
            app.MapGet("/api/Users/{name}", ctx => Reply(ctx, state, (s, body) => s.Users(Name(ctx), ctx.Request.Headers["Token"], null, true)));
            app.MapPost("/api/Logger/LogMobile", ctx => Reply(ctx, state, (s, body) => s.LogMobile(body)));
            app.MapPost("/api/api/Card/Save", ctx => Reply(ctx, state, (s, body) => s.SaveCard(body)));

            app.StartAsync().GetAwaiter().GetResult();
            return new PortalHost(app, state);
        }

        #region Private methods

        private static string Arg(string[] args, string name)
        {
            var i = Array.FindIndex(args, a => a.Equals(name, StringComparison.OrdinalIgnoreCase));
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        private static string Name(HttpContext ctx) => (string)ctx.Request.RouteValues["name"];

        private static async Task Reply(HttpContext ctx, PortalState state, Func<PortalState, JToken, (int Status, object Body)> handle)
        {
            (int Status, object Body) res;
            try
            {
                // The body is read as the client writes it (dates stay text, numbers decimal); handlers
                // and their serialization run under one lock, as the state is plain collections.
                using var reader = new StreamReader(ctx.Request.Body);
                var body = PortalState.Parse(await reader.ReadToEndAsync());
                lock (state)
                {
                    var r = handle(state, body);
                    res = (r.Status, r.Body is null ? null : JsonConvert.SerializeObject(r.Body));
                }
            }
            catch (JsonException e)
            {
                res = (400, JsonConvert.SerializeObject(PortalState.Envelope(null, null, "BadRequest: " + e.Message)));
            }
            catch (Exception e)
            {
                Console.WriteLine($"PortalServer error: {e}");
                res = (500, JsonConvert.SerializeObject(PortalState.Envelope(null, null, "InternalServerError: " + e.Message)));
            }
            ctx.Response.StatusCode = res.Status;
            if (res.Body is string json)
            {
                ctx.Response.ContentType = "application/json; charset=utf-8";
                await ctx.Response.WriteAsync(json);
            }
        }

        #endregion
    }
}
