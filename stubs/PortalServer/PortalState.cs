// Stand-in for the insurer's portal API, log and card-save servers (working replacement, in-memory).
using System.Globalization;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PortalServer
{
    /// <summary>
    /// Accounts, sessions, policies, payments, claims, photos and notification subscriptions, held in
    /// memory and seeded from one data file. Policies are kept as the JSON the client reads
    /// (PolicyDetails: PolicyHolder and PolicyInstance). Callers hold the lock on this object.
    /// </summary>
    public sealed class PortalState
    {
        #region Types

        private sealed class PortalError : Exception
        {
            public PortalError(string message) : base(message) { }
        }

        private sealed class Account
        {
            public string Email { get; set; }
            public string Password { get; set; }
            public List<string> Policies { get; set; } = new();
            public JObject Subscription { get; set; }
            [JsonIgnore] public string TemporaryPassword { get; set; }
        }

        private sealed class Session
        {
            public string Token;
            public Account Account;
            public string Current;
        }

        private sealed record Route(bool Open, bool Get, bool Flag, Func<Session, JToken, object> Handle);
        private sealed record CardRecord(Account Account, string Type, string Last4);

        #endregion

        #region Fields

        private const string TempPasswordChars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private readonly Dictionary<string, JObject> _policies = new(StringComparer.OrdinalIgnoreCase);
        private readonly List<Account> _accounts;
        private readonly Dictionary<string, Session> _sessions = new();
        private readonly Dictionary<string, Account> _paymentKeys = new();
        private readonly Dictionary<string, CardRecord> _cards = new();
        private readonly Dictionary<string, (Account Account, JObject Photo)> _photos = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, (Account Account, JObject Report)> _claims = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Route> _routes;
        private readonly List<string> _log = new();
        private readonly List<string> _outbox = new();
        private int _nextId;

        #endregion

        public PortalState(string dataFile, string logFile)
        {
            LogFile = Path.GetFullPath(logFile);
            var seed = (JObject)Parse(File.ReadAllText(dataFile));
            foreach (JObject policy in seed["Policies"])
                _policies[(string)policy["PolicyInstance"]["InsuranceNumber"]] = policy;
            // New ids (subscriptions, documents, claims) follow the highest id in the data file.
            _nextId = seed.Descendants().OfType<JProperty>()
                .Where(p => p.Name is "Id" or "FormId" && p.Value.Type == JTokenType.Integer)
                .Select(p => (int)p.Value).DefaultIfEmpty(0).Max() + 1;
            _accounts = seed["Accounts"]?.ToObject<List<Account>>() ?? new();
            foreach (var account in _accounts)
                account.Subscription ??= NewSubscription(account);

            _routes = new(StringComparer.OrdinalIgnoreCase)
            {
                ["LogIn"] = new(true, false, false, (s, b) => LogIn(b)),
                ["Register"] = new(true, false, true, (s, b) => Register(b)),
                ["SendResetPassword"] = new(true, false, true, (s, b) => SendResetPassword(b)),
                ["ResetPassword"] = new(true, false, false, (s, b) => ResetPassword(b)),
                ["GetPolicy"] = new(false, false, false, GetPolicy),
                ["LogOut"] = new(false, false, true, (s, b) => _sessions.Remove(s.Token)),
                ["TransferPolicy"] = new(false, false, false, TransferPolicy),
                ["GetNewNotifications"] = new(false, false, false, (s, b) => Subscription(s)),
                ["PostEmail"] = new(false, false, false, (s, b) => SaveSubscription(s, b, "EmailSubscriptions")),
                ["PostSms"] = new(false, false, false, (s, b) => SaveSubscription(s, b, "SmsSubscriptions")),
                ["PostPhone"] = new(false, false, false, (s, b) => SaveSubscription(s, b, "PhoneSubscriptions")),
                ["DeleteEmail"] = new(false, false, true, (s, b) => DeleteSubscription(s, b, "EmailSubscriptions")),
                ["DeleteSms"] = new(false, false, true, (s, b) => DeleteSubscription(s, b, "SmsSubscriptions")),
                ["DeletePhone"] = new(false, false, true, (s, b) => DeleteSubscription(s, b, "PhoneSubscriptions")),
                ["GetPolicyDocument"] = new(false, false, false, GetPolicyDocument),
                ["GetClaimsDocument"] = new(false, false, false, GetClaimsDocument),
                ["MakePaymentRequest"] = new(false, true, false, MakePaymentRequest),
                ["MakePaymentCC"] = new(false, false, false, MakePaymentCC),
                ["MakePaymentEFT"] = new(false, false, false, MakePaymentEFT),
                ["UploadPhoto"] = new(false, false, true, (s, b) => UploadPhoto(s, b)),
                ["RemovePhoto"] = new(false, false, true, (s, b) => RemovePhoto(s, b)),
                ["RemovePhotos"] = new(false, false, true, (s, b) => b is JArray list ? list.All(p => RemovePhoto(s, p)) : throw Error("No photos were given.")),
                ["SubmitClaimsDocument"] = new(false, false, false, SubmitClaim),
            };
        }

        #region Public members

        /// <summary>
        /// Full path of the file the log endpoint appends to.
        /// </summary>
        public string LogFile { get; }

        /// <summary>
        /// The log entries received so far, one readable line each.
        /// </summary>
        public IReadOnlyList<string> Log => _log;

        /// <summary>
        /// The e-mails the server would have sent (password resets), newest last.
        /// </summary>
        public IReadOnlyList<string> Outbox => _outbox;

        /// <summary>
        /// Reads JSON as the client writes it: dates stay text, numbers with a fraction stay decimal.
        /// An empty body or the literal null gives null.
        /// </summary>
        public static JToken Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            using var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal };
            var token = JToken.ReadFrom(reader);
            return token.Type == JTokenType.Null ? null : token;
        }

        /// <summary>
        /// The client's ServiceResponse shape.
        /// </summary>
        public static JObject Envelope(object data, string error, string exception) => new()
        {
            ["Data"] = data == null ? JValue.CreateNull() : data is JToken t ? t.DeepClone() : JToken.FromObject(data),
            ["ErrorMessage"] = error,
            ["Exception"] = exception
        };

        /// <summary>
        /// POST (or GET) /api/Users/{name}: checks the Token header unless the endpoint is open, runs it and
        /// wraps the outcome. Business errors are HTTP 200 with ErrorMessage; a bad token is 401.
        /// </summary>
        public (int Status, object Body) Users(string name, string tokenHeader, JToken body, bool get)
        {
            if (!_routes.TryGetValue(name ?? "", out var route) || route.Get != get)
                return (404, Envelope(null, $"There is no {(get ? "GET" : "POST")} endpoint '{name}'.", null));
            var session = route.Open ? null : Authenticate(tokenHeader);
            if (!route.Open && session == null)
                return (401, Envelope(null, "Unauthorized: the Token header is missing, malformed or its session has ended.", null));
            try
            {
                return (200, Envelope(route.Handle(session, body), null, null));
            }
            catch (PortalError e)
            {
                // A bool Data must stay a bool for the client's ServiceResponse.
                return (200, Envelope(route.Flag ? false : null, e.Message, null));
            }
        }

        /// <summary>
        /// POST /api/Logger/LogMobile: keeps the entry and appends it as one line to the log file.
        /// </summary>
        public (int Status, object Body) LogMobile(JToken entry)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {Str(entry, "Action")} {Str(entry, "Class")}.{Str(entry, "Method")}: "
                + $"{Str(entry, "Message") ?? Str(entry, "Note")} | {entry?.ToString(Formatting.None)}";
            _log.Add(line);
            File.AppendAllText(LogFile, line + Environment.NewLine);
            return (200, Envelope(true, null, null));
        }

        /// <summary>
        /// POST /api/api/Card/Save (the card processor): needs a session key from MakePaymentRequest and
        /// returns a card token ending in the card's last four digits and the card's brand.
        /// </summary>
        public (int Status, object Body) SaveCard(JToken body)
        {
            var key = Str(body, "PortalOneSessionKey");
            if (key == null || !_paymentKeys.TryGetValue(key, out var account))
                return (401, new JObject { ["Message"] = "The PortalOneSessionKey is missing or unknown." });
            var card = Get(body, "Card");
            var number = (Str(card, "Number") ?? "").Replace(" ", "").Replace("-", "");
            var type = number.All(char.IsDigit) && Luhn(number) ? CardType(number) : null;
            if (type == null)
                return (400, new JObject { ["Message"] = "The card number is not valid." });

            var token = RandomNumberGenerator.GetHexString(16, true) + number[^4..];
            _cards[token] = new CardRecord(account, type, number[^4..]);
            return (200, new JObject { ["Token"] = token, ["BaseCardType"] = type });
        }

        #endregion

        #region Accounts and sessions

        private Session Authenticate(string header)
        {
            // "{token}-{X4}-{D3}": D3 is the sum of the UTF-16 code units of "{token}-{X4}" modulo 977.
            if (string.IsNullOrEmpty(header))
                return null;
            int b = header.LastIndexOf('-'), a = b > 0 ? header.LastIndexOf('-', b - 1) : -1;
            if (a < 0 || b - a != 5 || header.Length - b != 4
                || !int.TryParse(header.AsSpan(a + 1, 4), NumberStyles.AllowHexSpecifier, Inv, out _)
                || !int.TryParse(header.AsSpan(b + 1), NumberStyles.None, Inv, out int sum)
                || header[..b].Sum(c => (int)c) % 977 != sum)
                return null;
            return _sessions.GetValueOrDefault(header[..a]);
        }

        private JObject LogIn(JToken b)
        {
            var account = FindAccount(Str(b, "userName"));
            if (account == null || account.Password != Str(b, "password"))
                throw Error("The e-mail address or password is incorrect.");
            return LoginData(account);
        }

        private JObject LoginData(Account account)
        {
            if (account.Policies.Count == 0)
                throw Error("No policy is linked to this account.");
            var session = new Session { Token = RandomNumberGenerator.GetHexString(32, true), Account = account, Current = account.Policies[0] };
            _sessions[session.Token] = session;
            return new JObject { ["FalconToken"] = session.Token, ["LookupPolicies"] = LookupPolicies(account) };
        }

        private bool Register(JToken b)
        {
            string email = Str(b, "username")?.Trim(), password = Str(b, "password");
            if (FindAccount(email) != null)
                throw Error($"An account already exists for {email}.");
            var number = MatchPolicy(Str(b, "policyNumber"), Str(b, "zipCode"));
            if (Owner(number) != null)
                throw Error($"Policy {number} is already registered to an account.");
            var account = new Account { Email = email, Password = password, Policies = { number } };
            account.Subscription = NewSubscription(account);
            _accounts.Add(account);
            return true;
        }

        private bool SendResetPassword(JToken b)
        {
            var email = Str(b, "email");
            var account = FindAccount(email) ?? throw Error($"No account is registered for {email}.");
            account.TemporaryPassword = RandomNumberGenerator.GetString(TempPasswordChars, 10);
            var mail = $"To: {account.Email} | Subject: MiteDex password reset | Your temporary password is {account.TemporaryPassword}";
            _outbox.Add(mail);
            Console.WriteLine($"[e-mail] {mail}");
            return true;
        }

        private JObject ResetPassword(JToken b)
        {
            var account = FindAccount(Str(b, "emailAddress"));
            if (account?.TemporaryPassword == null || account.TemporaryPassword != Str(b, "temporaryPassword"))
                throw Error("The temporary password is not valid. Request a new one.");
            var password = Str(b, "newPassword");
            account.Password = password;
            account.TemporaryPassword = null;
            return LoginData(account);
        }

        private Account FindAccount(string email)
            => _accounts.FirstOrDefault(a => string.Equals(a.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

        private Account Owner(string number)
            => _accounts.FirstOrDefault(a => a.Policies.Contains(number, StringComparer.OrdinalIgnoreCase));

        #endregion

        #region Policies

        private JObject Instance(string number) => (JObject)_policies[number]["PolicyInstance"];

        private JArray LookupPolicies(Account account) => new(account.Policies.Select(n => new JObject
        {
            ["PolicyNumber"] = n,
            ["PolicyStatusDesc"] = Str(Get(Instance(n), "PolicyStatus"), "Label")
        }));

        private string OwnedPolicy(Session s, string number)
            => s.Account.Policies.FirstOrDefault(n => n.Equals(number?.Trim(), StringComparison.OrdinalIgnoreCase))
               ?? throw Error($"Policy {number} is not linked to your account.");

        /// <summary>
        /// The policy with this number whose mailing or garaging ZIP code starts with the given five digits.
        /// </summary>
        private string MatchPolicy(string number, string zip)
        {
            number = number?.Trim() ?? "";
            if (!_policies.TryGetValue(number, out var policy))
                throw Error($"No policy {number} was found. Check the policy number.");
            static string Zip5(string z) => string.IsNullOrWhiteSpace(z) ? null : z.Trim().Split('-')[0];
            var instance = policy["PolicyInstance"];
            var zips = new[] { "MailingAddress", "GarageAddress" }.Select(a => Zip5(Str(Get(instance, a), "ZipCode")));
            if (Zip5(zip) == null || !zips.Contains(Zip5(zip)))
                throw Error($"The ZIP code does not match policy {number}.");
            return Str(instance, "InsuranceNumber");
        }

        private JObject GetPolicy(Session s, JToken b)
        {
            // A null body asks for the session's current policy; {"PolicyNumber":..} switches to that one.
            var number = Str(b, "PolicyNumber");
            if (number != null)
                s.Current = OwnedPolicy(s, number);
            return _policies[s.Current];
        }

        private JObject TransferPolicy(Session s, JToken b)
        {
            var number = MatchPolicy(Str(b, "policyNumber"), Str(b, "zipCode"));
            var owner = Owner(number);
            if (owner == s.Account)
                throw Error($"Policy {number} is already on your account.");
            if (owner != null)
                throw Error($"Policy {number} is registered to another account.");
            s.Account.Policies.Add(number);
            return new JObject
            {
                ["PolicyNumber"] = number,
                ["PolicyStatusDesc"] = Str(Get(Instance(number), "PolicyStatus"), "Label"),
                ["LookupPolicies"] = LookupPolicies(s.Account)
            };
        }

        private byte[] GetPolicyDocument(Session s, JToken b)
        {
            var id = Int(b, "documentId");
            foreach (var number in s.Account.Policies.OrderBy(n => n != s.Current))
            {
                var doc = Array(Instance(number), "Documents").OfType<JObject>().FirstOrDefault(d => Int(d, "FormId") == id);
                if (doc != null)
                    return Documents.Policy(_policies[number], doc);
            }
            throw Error($"Document {Str(b, "documentId")} is not available.");
        }

        #endregion

        #region Payments

        private string MakePaymentRequest(Session s, JToken b)
        {
            var key = "P1-" + RandomNumberGenerator.GetHexString(24, true);
            _paymentKeys[key] = s.Account;
            return key;
        }

        private JObject MakePaymentCC(Session s, JToken b)
        {
            var number = OwnedPolicy(s, Str(b, "insuranceNumber"));
            var token = Str(Get(b, "card"), "Token");
            if (token == null || !_cards.TryGetValue(token, out var card) || card.Account != s.Account)
                throw Error("The card could not be verified. Please enter the card details again.");
            var instance = Pay(s, number, Dec(b, "amountToPay"), $"{card.Type} ending {card.Last4}");
            _cards.Remove(token);
            return instance;
        }

        private JObject MakePaymentEFT(Session s, JToken b)
        {
            var number = OwnedPolicy(s, Str(b, "insuranceNumber"));
            var eft = Get(b, "eft");
            string account = Str(eft, "AccountNumber") ?? "";
            if (!Bool(Instance(number), "AllowElectronicPayments"))
                throw Error("Bank account payments are not allowed for this policy.");
            var kind = Int(eft, "AccountType") == 2 ? "Savings" : "Checking";
            return Pay(s, number, Dec(b, "amountToPay"), $"{kind} account ending {(account.Length > 4 ? account[^4..] : account)}");
        }

        /// <summary>
        /// Takes the amount off the balance and the amounts due, adds a "Payment" row to the history and a
        /// "Payment Receipt" document in front of the older receipts (the client pairs the newest payment
        /// with the first receipt).
        /// </summary>
        private JObject Pay(Session s, string number, decimal amount, string method)
        {
            var instance = Instance(number);
            var schedule = (JObject)instance["PaymentSchedule"];
            if (amount <= 0)
                throw Error("The payment amount must be greater than zero.");
            if (!new[] { "PaymentAllowed", "IPReinstateAllowed", "IPRenewAllowed" }.Any(f => Bool(instance, f)))
                throw Error("Payments are not accepted for this policy. Please contact your agent.");
            var limit = Math.Max(Dec(schedule, "MaximumAmountDue"), Dec(schedule, "AmountToRenew"));
            if (amount > limit)
                throw Error($"The payment amount is more than the amount due (${limit.ToString("0.00", Inv)}).");

            var balance = Dec(schedule, "CurrentOutstandingAmount") - amount;
            schedule["CurrentOutstandingAmount"] = balance;
            schedule["MinimumAmountDue"] = Math.Max(0, Dec(schedule, "MinimumAmountDue") - amount);
            schedule["MaximumAmountDue"] = Math.Max(0, Dec(schedule, "MaximumAmountDue") - amount);
            schedule["PaymentMadeToday"] = true;
            var today = new JObject { ["Day"] = DateTime.Today.Day, ["Month"] = DateTime.Today.Month, ["Year"] = DateTime.Today.Year };
            Array(schedule, "PaymentHistory").Add(new JObject
            {
                ["Description"] = "Payment",
                ["PaidAmount"] = amount.ToString("0.00", Inv),
                ["Balance"] = balance.ToString("0.00", Inv),
                ["TransactionDate"] = today,
                ["TypeDescription"] = method,
                ["User"] = s.Account.Email
            });
            var formId = _nextId++;
            Array(instance, "Documents").Insert(0, new JObject
            {
                ["FormId"] = formId,
                ["Description"] = "Payment Receipt",
                ["PolicyFormNumber"] = $"RCPT-{formId}",
                ["FormCategoryTypeId"] = 8,
                ["PolicyId"] = instance["Id"],
                ["AddedDate"] = today.DeepClone()
            });
            Console.WriteLine($"Payment of {amount.ToString("0.00", Inv)} on {number} by {method}; balance {balance.ToString("0.00", Inv)}");
            return instance;
        }

        private static string CardType(string n)
        {
            if (n.Length is < 13 or > 19)
                return null;
            int two = int.Parse(n[..2], Inv), three = int.Parse(n[..3], Inv), four = int.Parse(n[..4], Inv);
            return n[0] == '4' ? "Visa"
                : two is 34 or 37 ? "Amex"
                : two is >= 51 and <= 55 || four is >= 2221 and <= 2720 ? "MasterCard"
                : four == 6011 || two == 65 || three is >= 644 and <= 649 ? "Discover"
                : null;
        }

        private static bool Luhn(string n)
        {
            var sum = 0;
            for (var i = 0; i < n.Length; i++)
            {
                var d = n[n.Length - 1 - i] - '0';
                if (i % 2 == 1 && (d *= 2) > 9)
                    d -= 9;
                sum += d;
            }
            return n.Length > 0 && sum % 10 == 0;
        }

        #endregion

        #region Notifications

        private JObject NewSubscription(Account account) => new()
        {
            ["Id"] = _nextId++,
            ["UserSubscription"] = new JArray(new JObject
            {
                ["Id"] = _nextId++,
                ["EmailAddress"] = account.Email,
                ["IsActive"] = true,
                ["EmailSubscriptions"] = new JArray(),
                ["PhoneSubscriptions"] = new JArray(),
                ["SmsSubscriptions"] = new JArray()
            })
        };

        private JObject Subscription(Session s)
        {
            var subscription = s.Account.Subscription;
            subscription["PolicyNumber"] = s.Current;
            subscription["PolicyId"] = Instance(s.Current)["Id"];
            return subscription;
        }

        /// <summary>
        /// Id 0 adds the subscription with a new id; any other id replaces the stored one.
        /// </summary>
        private JObject SaveSubscription(Session s, JToken b, string list)
        {
            var user = (JObject)Subscription(s)["UserSubscription"][0];
            var item = b as JObject ?? throw Error("The subscription is missing.");
            item["UserSubscriptionId"] = user["Id"];
            if (string.IsNullOrEmpty(Str(item, "PolicyNumber")))
                item["PolicyNumber"] = s.Current;
            var id = Int(item, "Id");
            if (id == 0)
            {
                item["Id"] = _nextId++;
                Array(user, list).Add(item);
            }
            else
                (FindById(Array(user, list), id) ?? throw Error("The subscription was not found.")).Replace(item);
            return item;
        }

        private bool DeleteSubscription(Session s, JToken b, string list)
        {
            var user = (JObject)Subscription(s)["UserSubscription"][0];
            (FindById(Array(user, list), Int(b, "Id")) ?? throw Error("The subscription was not found.")).Remove();
            return true;
        }

        private static JObject FindById(JArray items, int id) => items.OfType<JObject>().FirstOrDefault(x => Int(x, "Id") == id);

        #endregion

        #region Claims and photos

        private bool UploadPhoto(Session s, JToken b)
        {
            var id = Str(b, "Id");
            var photo = Str(b, "Photo");
            if (id == null || string.IsNullOrEmpty(photo))
                throw Error("The photo is missing.");
            if (!Convert.TryFromBase64String(photo, new byte[photo.Length], out _))
                throw Error("The photo could not be read.");
            _photos[id] = (s.Account, (JObject)b);
            return true;
        }

        private bool RemovePhoto(Session s, JToken b)
        {
            // Removing a photo that is already gone is not an error.
            var id = Str(b, "Id");
            if (id != null && _photos.TryGetValue(id, out var photo) && photo.Account == s.Account)
                _photos.Remove(id);
            return true;
        }

        /// <summary>
        /// Stores the report, adds a claim to the policy's history and returns the new claim number,
        /// which GetClaimsDocument takes as claimsReportId.
        /// </summary>
        private string SubmitClaim(Session s, JToken b)
        {
            var report = b as JObject ?? throw Error("The claim report is missing.");
            var number = OwnedPolicy(s, Str(report, "PolicyNumber"));
            var now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", Inv);
            var claimNumber = $"CLM-{DateTime.Now.Year}-{_nextId++:D5}";
            report["ClaimNumber"] = claimNumber;
            report["ReportedDate"] = now;
            Array(Instance(number), "ClaimHistory").Add(new JObject
            {
                ["ClaimNumber"] = claimNumber,
                ["ClaimStatus"] = "Submitted",
                ["AssignedAdjuster"] = "Not yet assigned",
                ["LossDate"] = Str(report, "DateTimeOfAccidentOrLoss") ?? now,
                ["ReportedDate"] = now
            });
            _claims[claimNumber] = (s.Account, report);
            Console.WriteLine($"Claim {claimNumber} submitted on {number}");
            return claimNumber;
        }

        private byte[] GetClaimsDocument(Session s, JToken b)
        {
            var id = Str(b, "claimsReportId") ?? "";
            if (!_claims.TryGetValue(id, out var claim) || claim.Account != s.Account)
                throw Error($"Claim report {id} is not available.");
            var reportId = Str(claim.Report, "Id");
            var photos = _photos.Values.Where(p => p.Account == s.Account && Str(p.Photo, "ReportNumber") == reportId).Select(p => p.Photo);
            return Documents.Claim(claim.Report, photos);
        }

        #endregion

        #region Helpers

        private static PortalError Error(string message) => new(message);

        private static JToken Get(JToken t, string name) => t is JObject o ? o.GetValue(name, StringComparison.OrdinalIgnoreCase) : null;

        internal static string Str(JToken t, string name) => Get(t, name) is JValue { Type: not JTokenType.Null } v ? (string)v : null;

        private static int Int(JToken t, string name) => int.TryParse(Str(t, name), NumberStyles.Integer, Inv, out var i) ? i : 0;

        private static bool Bool(JToken t, string name) => bool.TryParse(Str(t, name), out var v) && v;

        internal static decimal Dec(JToken t, string name) => decimal.TryParse(Str(t, name), NumberStyles.Number, Inv, out var d) ? d : 0;

        private static JArray Array(JObject o, string name)
        {
            if (Get(o, name) is JArray list)
                return list;
            o[name] = list = new JArray();
            return list;
        }

        #endregion
    }
}
