// Stand-in for the insurer's portal API, log and card-save servers (working replacement, in-memory).
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace PortalServer
{
    /// <summary>
    /// Renders policy documents (declarations, ID cards, payment receipts, notices) and claim reports
    /// from the stored data as small PDF files: Helvetica text lines, letter-size pages.
    /// </summary>
    internal static class Documents
    {
        private const int LinesPerPage = 50, LineWidth = 95;
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        #region Documents

        public static byte[] Policy(JObject details, JObject doc)
        {
            var instance = (JObject)details["PolicyInstance"];
            var holder = details["PolicyHolder"];
            var description = S(doc, "Description");
            // A document that names its own period ("... Effective 03/01/2026 - 09/01/2026") belongs to it.
            var period = Regex.Match(description ?? "", @"Effective (\S+) - (\S+)");
            string from = period.Success ? period.Groups[1].Value : DateText(instance["EffectiveDate"]),
                to = period.Success ? period.Groups[2].Value : DateText(instance["ExpirationDate"]);
            var lines = new List<string>
            {
                "MiteDex Auto Insurance",
                $"Policy number: {S(instance, "InsuranceNumber")}    Form: {S(doc, "PolicyFormNumber")}    Issued: {DateText(doc["AddedDate"])}",
                $"Named insured: {Name(holder)}",
                $"Policy period: {from} to {to}    State: {Label(instance["State"])}",
                $"Agency: {S(instance["AgencyInfo"], "Name")}, {PhoneText(instance["AgencyInfo"]?["WorkPhone"])}",
                ""
            };

            if (description == "Payment Receipt")
                Receipt(lines, instance, doc);
            else if ((int?)doc["FormCategoryTypeId"] == 6)
                IdCard(lines, instance, description);
            else
                Declarations(lines, instance, description);
            return Pdf(description, lines);
        }

        public static byte[] Claim(JObject report, IEnumerable<JObject> photos)
        {
            var lines = new List<string>
            {
                "MiteDex Auto Insurance",
                $"Claim number: {S(report, "ClaimNumber")}    Reported: {S(report, "ReportedDate")}",
                $"Policy number: {S(report, "PolicyNumber")}    Status: Submitted",
                // The app sends the accident's address as Item1..Item3: street, city, state.
                $"Accident address: {string.Join(", ", new[] { "Item1", "Item2", "Item3" }.Select(k => S(report["AccidentInfo"], k)).Where(x => !string.IsNullOrEmpty(x)))}",
                ""
            };
            Flatten(lines, report, "");
            var list = photos.ToList();
            lines.Add($"Photos: {list.Count}");
            lines.AddRange(list.Select(p => $"  {S(p, "FileName")} ({S(p, "Type")}, {(S(p, "Photo")?.Length ?? 0) * 3 / 4 / 1024} KB)"));
            return Pdf($"Preliminary Claim Report {S(report, "ClaimNumber")}", lines);
        }

        private static void Receipt(List<string> lines, JObject instance, JObject doc)
        {
            // The n-th receipt belongs to the n-th newest payment, as the client pairs them.
            var receipts = instance["Documents"].Where(d => S(d, "Description") == "Payment Receipt").ToList();
            var payment = instance["PaymentSchedule"]?["PaymentHistory"]?.Where(p => S(p, "Description") == "Payment")
                .Reverse().ElementAtOrDefault(receipts.IndexOf(doc));
            lines.Add("PAYMENT RECEIPT");
            if (payment == null)
            {
                lines.Add("The details of this payment are not available.");
                return;
            }
            lines.Add($"Receipt number: {S(doc, "PolicyFormNumber")}");
            lines.Add($"Payment date: {DateText(payment["TransactionDate"])}");
            lines.Add($"Amount paid: {Money(payment, "PaidAmount")}");
            lines.Add($"Paid with: {S(payment, "TypeDescription") ?? "-"}");
            lines.Add($"Paid by: {S(payment, "User") ?? "-"}");
            lines.Add($"Balance after payment: {Money(payment, "Balance")}");
            lines.Add("");
            lines.Add("Thank you for your payment.");
        }

        private static void IdCard(List<string> lines, JObject instance, string description)
        {
            lines.Add("AUTOMOBILE INSURANCE IDENTIFICATION CARD");
            lines.Add($"Company: MiteDex Auto Insurance    Policy type: {Label(instance["PolicyType"])}");
            lines.Add($"Liability limits: bodily injury {Label(instance["BILimit"])}, property damage {Label(instance["PDLimit"])}");
            if (S(instance["PolicyType"], "Name") == "NonOwner")
            {
                lines.Add("Named non-owner coverage: covers the drivers below while driving a vehicle they do not own.");
                lines.AddRange(instance["Drivers"].Select(d => $"  Driver: {Name(d)}, license {S(d, "LicenseNumber")}"));
            }
            else
            {
                foreach (var v in instance["Vehicles"].Where(v => description.Contains(VehicleName(v))))
                    lines.Add($"Vehicle: {VehicleName(v)}    VIN: {S(v, "VIN")}");
            }
            lines.Add("");
            lines.Add("Keep this card in the vehicle. Show it to a police officer on request and after an accident.");
        }

        private static void Declarations(List<string> lines, JObject instance, string description)
        {
            // Declarations and other policy forms (notices) carry the policy's current terms.
            lines.Add(description.Contains("Declaration") ? "DECLARATIONS" : description.ToUpperInvariant());
            lines.Add($"Status: {Label(instance["PolicyStatus"])}    Type: {Label(instance["PolicyType"])}    Term: {Label(instance["TermLength"])}");
            if (DateText(instance["CancellationDate"]) != "-")
                lines.Add($"Cancellation date: {DateText(instance["CancellationDate"])}");
            lines.Add($"Mailing address: {AddressText(instance["MailingAddress"])}");
            lines.Add("");
            lines.Add("Coverages");
            foreach (var (field, text) in new[] { ("BILimit", "Bodily injury"), ("PDLimit", "Property damage"), ("UMBILimit", "Uninsured motorist BI"),
                ("UIMBILimit", "Underinsured motorist BI"), ("MPLimit", "Medical payments"), ("PIPLimit", "Personal injury protection") })
                lines.Add($"  {text}: {Label(instance[field])}");
            lines.Add("");
            lines.Add("Vehicles");
            foreach (var v in instance["Vehicles"] ?? new JArray())
                lines.Add($"  {VehicleName(v)}, VIN {S(v, "VIN")}; comp/coll deductible {Label(v["ComColDeductible"])}; rental {Label(v["Rental"])}; "
                    + $"UMPD limit {Label(v["UMPDLimit"])}, deductible {Label(v["UMPDDeductible"])}; towing {((bool?)v["Towing"] == true ? "yes" : "no")}");
            lines.Add("Drivers");
            foreach (var d in instance["Drivers"] ?? new JArray())
                lines.Add($"  {Name(d)}, born {DateText(d["DateOfBirth"])}, license {S(d, "LicenseNumber")}");
            lines.Add("");
            var schedule = instance["PaymentSchedule"];
            lines.Add($"Premium: {Money(schedule?["CurrentPayPlan"]?["Premium"], "Total")}    Pay plan: {Label(instance["PayPlanType"])}, "
                + $"{S(schedule?["CurrentPayPlan"], "NumberOfPayments")} payment(s)");
            lines.Add($"Outstanding balance: {Money(schedule, "CurrentOutstandingAmount")}    Next installment due: {DateText(schedule?["NextInstallmentDue"])}");
        }

        /// <summary>
        /// One "Name: value" line per filled field, nested objects and lists indented; ids are left out.
        /// </summary>
        private static void Flatten(List<string> lines, JToken token, string indent)
        {
            foreach (var p in ((JObject)token).Properties())
            {
                if (p.Name is "Id" or "ParentId" or "Model" or "ClaimNumber" or "ReportedDate" or "PolicyNumber" or "AccidentInfo" && indent == "" || p.Name is "Id" or "ParentId")
                    continue;
                switch (p.Value)
                {
                    case JObject o when o.Descendants().OfType<JValue>().Any(v => v.Type != JTokenType.Null && v.ToString() != ""):
                        lines.Add($"{indent}{p.Name}:");
                        Flatten(lines, o, indent + "  ");
                        break;
                    case JArray a:
                        for (var i = 0; i < a.Count; i++)
                        {
                            lines.Add($"{indent}{p.Name} {i + 1}:{(a[i] is JObject ? "" : " " + a[i])}");
                            if (a[i] is JObject item)
                                Flatten(lines, item, indent + "  ");
                        }
                        break;
                    case JValue v when v.Type != JTokenType.Null && v.ToString() != "":
                        lines.Add($"{indent}{p.Name}: {v}");
                        break;
                }
            }
        }

        #endregion

        #region Text helpers

        private static string S(JToken t, string name) => PortalState.Str(t, name);

        private static string Money(JToken t, string name) => "$" + PortalState.Dec(t, name).ToString("0.00", Inv);

        private static string Label(JToken e) => S(e, "Label") ?? "-";

        private static string Name(JToken p) => string.Join(" ", new[] { S(p, "FirstName"), S(p, "MiddleName"), S(p, "LastName") }.Where(n => !string.IsNullOrEmpty(n)));

        private static string VehicleName(JToken v) => $"{S(v, "Year")} {S(v["Make"], "Description")} {S(v["Model"], "Description")}";

        private static string DateText(JToken d)
        {
            int day = (int?)d?["Day"] ?? 0, month = (int?)d?["Month"] ?? 0, year = (int?)d?["Year"] ?? 0;
            return day == 0 || month == 0 || year == 0 ? "-" : $"{month:D2}/{day:D2}/{year:D4}";
        }

        private static string PhoneText(JToken p) => p == null || p.Type == JTokenType.Null ? "-" : $"({S(p, "AreaCode")}) {S(p, "Exchange")}-{S(p, "Suffix")}";

        private static string AddressText(JToken a) => a == null || a.Type == JTokenType.Null ? "-"
            : string.Join(", ", new[] { S(a, "Street1"), S(a, "Street2"), S(a, "City"), $"{Label(a["State"])} {S(a, "ZipCode")}" }.Where(x => !string.IsNullOrEmpty(x)));

        #endregion

        #region PDF writer

        /// <summary>
        /// A PDF 1.4 file: catalog, page tree, two standard fonts (WinAnsi), then one page and one content
        /// stream per 50 lines, and the cross-reference table with each object's byte offset.
        /// </summary>
        public static byte[] Pdf(string title, IEnumerable<string> lines)
        {
            var pages = lines.SelectMany(Wrap).Chunk(LinesPerPage).DefaultIfEmpty(System.Array.Empty<string>()).ToList();
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                null,
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>"
            };
            var kids = new List<string>();
            for (var i = 0; i < pages.Count; i++)
            {
                var content = new StringBuilder($"BT /F2 14 Tf 50 750 Td ({Escape(title)}) Tj ET\nBT /F1 10 Tf 13 TL 50 722 Td\n");
                foreach (var line in pages[i])
                    content.Append($"({Escape(line)}) Tj T*\n");
                content.Append($"ET\nBT /F1 8 Tf 50 30 Td (Page {i + 1} of {pages.Count}) Tj ET\n");
                objects.Add($"<< /Length {content.Length} >>\nstream\n{content}endstream");
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents {objects.Count} 0 R >>");
                kids.Add($"{objects.Count} 0 R");
            }
            objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids)}] /Count {kids.Count} >>";

            // Every character is one byte (Latin-1), so string lengths are byte offsets.
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }

        private static IEnumerable<string> Wrap(string line)
        {
            while (line.Length > LineWidth)
            {
                var cut = line.LastIndexOf(' ', LineWidth);
                if (cut <= 8)
                    cut = LineWidth;
                yield return line[..cut];
                line = "    " + line[cut..].TrimStart();
            }
            yield return line;
        }

        private static string Escape(string text)
        {
            var sb = new StringBuilder();
            foreach (var c in text ?? "")
            {
                if (c is '\\' or '(' or ')')
                    sb.Append('\\');
                sb.Append(c < 32 ? ' ' : c > 255 ? '?' : c);
            }
            return sb.ToString();
        }

        #endregion
    }
}
