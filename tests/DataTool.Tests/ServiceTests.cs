/*
 * Drives two service objects against an HttpListener on a loopback port and checks the exact
 * requests they send and how the replies become output records, then points one at a port with no
 * listener to check the failure path. Service starts Env, loads the service configs from
 * Config\wsConfigs.json, creates the named class from the DataTool assembly and maps every input
 * column to a header of the same name. These settings live in MainForm's static fields, so each
 * call replaces what the last one set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using ListwarePlus;
using ListwarePlus.Framework;
using Newtonsoft.Json;
using Xunit;
using Record = ListwarePlus.Framework.Record;

namespace DataTool.Tests
{
    public class ServiceTests
    {
        // A service object as the run makes it, with every input field mapped to a header of the
        // same name.
        static IWS Service(string name)
        {
            Env.Start();
            MainForm.wsConfigs = JsonConvert.DeserializeObject<Dictionary<string, WSConfig>>(File.ReadAllText(@"Config\wsConfigs.json"));
            // If no class of that name exists, Type.GetType returns null and CreateInstance
            // throws.
            IWS so = (IWS)Activator.CreateInstance(Type.GetType("ListwarePlus.Framework." + name + ", DataTool"));
            MainForm.inputAliases = so.InputColumns.ToDictionary(c => c, c => c);
            so.UserLicense = "abc";
            return so;
        }

        static Record R(params string[] kv)
        {
            Record r = new Record();
            for (int i = 0; i < kv.Length; i += 2) r.fieldAndData[kv[i]] = kv[i + 1];
            return r;
        }

        [Fact]
        public void Requests_GoByGetOrPostJson_AndAnswersBecomeMDFields()
        {
            // What goes over the wire: a GET with the names as query parameters, or a POST of the
            // names and records as JSON; each answered field comes back with the MD_ prefix.
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://localhost:18556/");
                listener.Start();
                List<string> requests = new List<string>();
                // The server thread answers exactly two requests, in the order they arrive; the
                // first reply, with no records, goes to the GET and the second to the POST. If a
                // service sent no request, GetContext would block and Join would never return.
                Thread server = new Thread(() =>
                {
                    foreach (string reply in new[] { "{\"TransmissionResults\": \"\", \"Records\": []}",
                                                     "{\"TransmissionResults\": \"GE02\", \"Records\": [{\"RecordID\": \"0\", \"Results\": \"ES01\", \"Email\": \"a@b.com\"}]}" })
                    {
                        HttpListenerContext context = listener.GetContext();
                        using (StreamReader body = new StreamReader(context.Request.InputStream))
                        {
                            // The query is unescaped so the expected strings can be written as
                            // plain text; a GET adds an empty body and a POST an empty query.
                            requests.Add(context.Request.HttpMethod + " " + Uri.UnescapeDataString(context.Request.Url.Query) + body.ReadToEnd());
                        }
                        byte[] answer = System.Text.Encoding.UTF8.GetBytes(reply);
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                });
                server.Start();
                IWS so = Service("PropertyLookupDeeds");
                so.Endpoint = "http://localhost:18556/PropertyLookupDeeds";
                so.SendToService(new[] { R("AddressLine1", "5 Elm Drive", "PostalCode", "89501") });
                so = Service("GlobalEmail");
                so.Endpoint = "http://localhost:18556/GlobalEmail";
                so.SendToService(new[] { R("Email", "a@b.con", "Phone", "1") });
                // Joining the thread before the asserts makes sure both requests are recorded.
                server.Join();

                // Only filled fields of the record are sent: City and State are named in Columns
                // but get no parameters, and the record's Phone is not in the POST.
                Assert.Equal(new[] {
                    "GET ?CustomerID=abc&Options=&Columns=AddressLine1,City,State,PostalCode&RecordID=0&AddressLine1=5 Elm Drive&PostalCode=89501",
                    "POST {\"CustomerID\":\"abc\",\"Options\":{\"CorrectionMode\":\"ON\"},\"Columns\":[\"Email\",\"DeliverabilityConfidenceScore\"],\"Records\":[{\"RecordID\":\"0\",\"Email\":\"a@b.con\"}]}" }, requests);
                // TransmissionResults from the last reply becomes StatusMessage.
                Assert.Equal("GE02", so.StatusMessage);
                Record output = so.OutputBatch.outputRecords.Single();
                // Each field of the answered record comes back with the MD_ prefix, in the reply's
                // order.
                Assert.Equal(new[] { "MD_RecordID", "MD_Results", "MD_Email" }, output.fieldAndData.Keys);
                Assert.Equal("a@b.com", output.fieldAndData["MD_Email"]);
            }
        }

        [Fact]
        public void FailedRequest_SetsErrorStatusAndLeavesNoRecords()
        {
            IWS so = Service("Personator");
            // Nothing listens on this port, so the request fails.
            so.Endpoint = "http://localhost:18599/Personator";
            so.SendToService(new[] { R("FullName", "Ann Lee") });
            Assert.True(so.ErrorStatus);
            Assert.NotEmpty(so.StatusMessage);
            Assert.Empty(so.OutputBatch.outputRecords);
        }
    }
}
