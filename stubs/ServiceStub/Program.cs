// Stand-in for the outside data-quality web services. It listens on loopback (localhost) only,
// so the program can run and be tested here; it is not the real service. Every result code and
// output value is computed from the record received.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServiceStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8555;
            using (var server = new StubServer(port))
            {
                server.Start();
                Console.WriteLine($"Service stand-in listening on http://localhost:{port}/ (Enter to stop)");
                if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite); // stdin closed: keep running
            }
        }
    }

    public class StubServer : IDisposable
    {
        static readonly string[] Services = { "Personator", "GlobalAddress", "GlobalPhone", "GlobalEmail", "PropertyLookupDeeds" };
        static readonly string[] AddressInputs = { "AddressLine1", "City", "State", "PostalCode" };
        static readonly string[] RoleNames = { "info", "admin", "sales", "support" };
        static readonly Dictionary<string, string> Suffixes = new Dictionary<string, string>
            { ["STREET"] = "ST", ["AVENUE"] = "AVE", ["ROAD"] = "RD", ["DRIVE"] = "DR" };

        readonly HttpListener listener = new HttpListener();
        bool closed;

        public StubServer(int port) => listener.Prefixes.Add($"http://localhost:{port}/");

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (closed) return;
            closed = true;
            listener.Stop();
            listener.Close();
        }

        public void Dispose() => Stop();

        void Listen()
        {
            while (!closed)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; } // the listener was stopped
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        class Request
        {
            public string CustomerID = "";
            public Dictionary<string, string> Options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public List<string> Columns = new List<string>();
            public List<Dictionary<string, string>> Records = new List<Dictionary<string, string>>();
        }

        void Handle(HttpListenerContext context)
        {
            int status = 200;
            string body;
            try
            {
                string service = context.Request.Url.AbsolutePath.Trim('/').Split('/')[0];
                Request request = null;
                if (!Services.Contains(service)) status = 404;
                else if (context.Request.HttpMethod == "GET") request = FromQuery(context.Request.RawUrl);
                else if (context.Request.HttpMethod == "POST")
                {
                    string text = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    try { request = FromJson(text); }
                    catch (Exception) { status = 400; }
                }
                else status = 405;
                body = request != null ? Process(service, request).ToString(Formatting.None)
                                       : new JObject { ["error"] = status == 404 ? "unknown service" : "bad request" }.ToString(Formatting.None);
            }
            catch (Exception e)
            {
                status = 500;
                body = new JObject { ["error"] = e.Message }.ToString(Formatting.None);
            }
            try
            {
                byte[] bytes = new UTF8Encoding(false).GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception) { } // the client went away
        }

        static Request FromJson(string text)
        {
            var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None };
            var json = JObject.Load(reader);
            var request = new Request { CustomerID = json["CustomerID"]?.ToString() ?? "" };
            if (json["Options"] is JObject options)
                foreach (var p in options.Properties()) request.Options[p.Name] = p.Value.ToString();
            if (json["Columns"] is JArray columns)
                request.Columns = columns.Select(c => c.ToString()).Where(c => c != "").ToList();
            if (json["Records"] is JArray records)
                foreach (JObject r in records)
                    request.Records.Add(r.Properties().ToDictionary(p => p.Name, p => p.Value.ToString()));
            return request;
        }

        static Request FromQuery(string rawUrl)
        {
            var query = new Dictionary<string, string>();
            int q = rawUrl.IndexOf('?');
            foreach (string pair in q < 0 ? new string[0] : rawUrl.Substring(q + 1).Split('&'))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
                if (key != "") query[Unescape(key)] = Unescape(value);
            }
            string Get(string name) => query.TryGetValue(name, out var v) ? v : null;
            var request = new Request { CustomerID = Get("CustomerID") ?? "" };
            foreach (string option in (Get("Options") ?? "").Split(';'))
            {
                int colon = option.IndexOf(':');
                if (colon > 0) request.Options[option.Substring(0, colon).Trim()] = option.Substring(colon + 1).Trim();
            }
            request.Columns = (Get("Columns") ?? "").Split(',').Select(c => c.Trim()).Where(c => c != "").ToList();
            var record = new Dictionary<string, string> { ["RecordID"] = Get("RecordID") ?? "" };
            foreach (string field in AddressInputs)
                if (Get(field) != null) record[field] = Get(field);
            request.Records.Add(record);
            return request;
        }

        static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        static JObject Process(string service, Request request)
        {
            var records = new JArray();
            var response = new JObject { ["TransmissionResults"] = "", ["Records"] = records };
            // Only a blank CustomerID is refused here, and any other value passes; a real licensed
            // service checks the key itself.
            if (string.IsNullOrWhiteSpace(request.CustomerID))
            {
                response["TransmissionResults"] = "SE01";
                return response;
            }
            bool correct = !(request.Options.TryGetValue("CorrectionMode", out var mode) && mode.Trim().Equals("OFF", StringComparison.OrdinalIgnoreCase));
            foreach (var record in request.Records)
            {
                var codes = new List<string>();
                var fields = new JObject();
                if (service == "PropertyLookupDeeds")
                {
                    var a = Address(record, correct);
                    if (a == null || !a.ValidZip) { response["TransmissionResults"] = "GE02"; continue; }
                    codes.Add(a.Line1 != "" ? "YS01" : "YS02");
                    AddressFields(a, fields);
                }
                else
                {
                    if (service == "Personator") Name(record, codes, fields);
                    if (service == "Personator" || service == "GlobalAddress")
                    {
                        var a = Address(record, correct);
                        if (a != null)
                        {
                            bool global = service == "GlobalAddress";
                            if (a.Level != null) codes.Add(global ? (a.Level == "AS01" ? "AV25" : "AV24") : a.Level);
                            codes.AddRange(a.Errors);
                            codes.AddRange(a.Corrections);
                            codes.Add(a.Level == "AS01" ? "GS05" : a.Level == "AS02" ? "GS01" : "GE01");
                            AddressFields(a, fields);
                            if (global) fields["CountryISO3166_1_Alpha2"] = "US";
                            else
                            {
                                fields["CountryCode"] = "US";
                                fields["AddressTypeCode"] = a.Line1.StartsWith("PO BOX") ? "P" : "S";
                            }
                        }
                    }
                    if (service == "Personator" || service == "GlobalPhone") Phone(record, codes, fields);
                    if (service == "Personator" || service == "GlobalEmail") Email(record, correct, codes, fields);
                    if (service == "Personator" && codes.Contains("NS01"))
                    {
                        if (codes.Contains("AS01") || codes.Contains("AS02")) codes.Add("VR01");
                        if (codes.Contains("PS01")) codes.Add("VR02");
                        if (codes.Contains("ES01")) codes.Add("VR03");
                    }
                }
                var output = new JObject
                {
                    ["RecordID"] = record.TryGetValue("RecordID", out var id) ? id : "",
                    ["Results"] = string.Join(",", codes.Distinct()),
                };
                foreach (var p in fields.Properties())
                    if (request.Columns.Count == 0 || request.Columns.Contains(p.Name)) output[p.Name] = p.Value;
                records.Add(output);
            }
            return response;
        }

        static void Name(Dictionary<string, string> record, List<string> codes, JObject fields)
        {
            if (!record.TryGetValue("FullName", out var full)) return;
            string[] words = full.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Select(w => w.Substring(0, 1).ToUpperInvariant() + w.Substring(1).ToLowerInvariant()).ToArray();
            bool ok = words.Length >= 2;
            codes.Add(ok ? "NS01" : "NE01");
            fields["NameFull"] = ok ? string.Join(" ", words) : full.Trim();
            fields["NameFirst"] = ok ? words[0] : "";
            fields["NameLast"] = ok ? words[words.Length - 1] : "";
        }

        class AddressResult
        {
            public string Line1, City, State, PostalCode, Level;
            public bool ValidZip;
            public List<string> Errors = new List<string>(), Corrections = new List<string>();
        }

        // Null when the record carries none of the address fields.
        static AddressResult Address(Dictionary<string, string> record, bool correct)
        {
            if (!AddressInputs.Any(record.ContainsKey)) return null;
            string Get(string name) => record.TryGetValue(name, out var v) ? v.Trim() : "";
            var a = new AddressResult { City = Get("City").ToUpperInvariant(), State = Get("State").ToUpperInvariant() };
            string postal = Get("PostalCode");
            string zip = new string(postal.Where(c => c >= '0' && c <= '9').ToArray());
            if (correct && zip.Length == 4) { zip = "0" + zip; a.Corrections.Add("AC01"); }
            a.ValidZip = zip.Length == 5 || zip.Length == 9;
            a.PostalCode = zip.Length == 5 ? zip : zip.Length == 9 ? zip.Substring(0, 5) + "-" + zip.Substring(5) : postal;
            a.Line1 = Get("AddressLine1").ToUpperInvariant();
            int space = a.Line1.LastIndexOfAny(new[] { ' ', '\t' });
            if (correct && a.Line1 != "" && Suffixes.TryGetValue(a.Line1.Substring(space + 1), out var abbreviation))
            {
                a.Line1 = a.Line1.Substring(0, space + 1) + abbreviation;
                a.Corrections.Add("AC11");
            }
            if (a.Line1 != "" && a.ValidZip) a.Level = a.City != "" && a.State != "" ? "AS01" : "AS02";
            if (!a.ValidZip) a.Errors.Add("AE01");
            if (a.Line1 == "") a.Errors.Add("AE02");
            return a;
        }

        static void AddressFields(AddressResult a, JObject fields)
        {
            fields["AddressLine1"] = a.Line1;
            fields["City"] = a.City;
            fields["State"] = a.State;
            fields["PostalCode"] = a.PostalCode;
        }

        static void Phone(Dictionary<string, string> record, List<string> codes, JObject fields)
        {
            if (!record.TryGetValue("Phone", out var raw)) return;
            string d = new string(raw.Where(c => c >= '0' && c <= '9').ToArray());
            if (d.Length == 11 && d[0] == '1') d = d.Substring(1);
            codes.Add(d.Length == 10 ? "PS01" : d.Length == 7 ? "PS02" : "PE01");
            fields["Phone"] = d.Length == 10 ? $"({d.Substring(0, 3)}) {d.Substring(3, 3)}-{d.Substring(6)}" : raw.Trim();
        }

        static void Email(Dictionary<string, string> record, bool correct, List<string> codes, JObject fields)
        {
            if (!record.TryGetValue("Email", out var raw)) return;
            string email = raw;
            if (correct)
            {
                email = raw.Trim().ToLowerInvariant();
                if (email != raw) codes.Add("ES10");
                int at = email.LastIndexOf('@');
                if (at >= 0)
                {
                    string domain = email.Substring(at + 1);
                    if (domain.EndsWith(".con")) { domain = domain.Substring(0, domain.Length - 4) + ".com"; codes.Add("ES11"); }
                    string fixedDomain = domain == "gmial.com" || domain == "gmai.com" ? "gmail.com" : domain == "hotmial.com" ? "hotmail.com" : null;
                    if (fixedDomain != null) { domain = fixedDomain; codes.Add("ES12"); }
                    email = email.Substring(0, at + 1) + domain;
                }
            }
            string[] parts = email.Split('@');
            bool valid = parts.Length == 2 && parts[0] != "" && !email.Any(char.IsWhiteSpace)
                && parts[1].Contains(".") && parts[1].Split('.').All(label => label != "");
            string code = !valid ? "EE01" : RoleNames.Contains(parts[0].ToLowerInvariant()) ? "ES03" : "ES01";
            codes.Add(code);
            fields["Email"] = email;
            fields["DeliverabilityConfidenceScore"] = code == "ES01" ? "90" : code == "ES03" ? "45" : "5";
        }
    }
}
