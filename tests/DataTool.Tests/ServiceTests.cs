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
        // A service object as the run makes it, pointed at the test port, with every input field
        // mapped to a header of the same name.
        static IWS Service(string name, string license = "abc")
        {
            Env.Start();
            MainForm.wsConfigs = JsonConvert.DeserializeObject<Dictionary<string, WSConfig>>(File.ReadAllText(@"Config\wsConfigs.json"));
            IWS so = (IWS)Activator.CreateInstance(Type.GetType("ListwarePlus.Framework." + name + ", DataTool"));
            MainForm.inputAliases = so.InputColumns.ToDictionary(c => c, c => c);
            so.Endpoint = so.Endpoint.Replace(":8555/", ":" + Env.Port + "/");
            so.UserLicense = license;
            return so;
        }

        static Record R(params string[] kv)
        {
            Record r = new Record();
            for (int i = 0; i < kv.Length; i += 2) r.fieldAndData[kv[i]] = kv[i + 1];
            return r;
        }

        static string[] Send(IWS so, params Record[] records)
        {
            so.SendToService(records);
            Assert.False(so.ErrorStatus, so.StatusMessage);
            Assert.Same(records, so.OutputBatch.inputRecords);
            return so.OutputBatch.outputRecords.Select(r => r.fieldAndData["MD_Results"]).ToArray();
        }

        [Fact]
        public void Personator_AnswersEachRecordWithCodesAndFields()
        {
            IWS so = Service("Personator");
            string[] results = Send(so,
                R("FullName", "john smith", "AddressLine1", "12 Main Street", "City", "Springfield", "State", "IL", "PostalCode", "6270", "Phone", "1-217-555-0100", "Email", " John@Gmial.con"),
                R("FullName", "Cher", "AddressLine1", "PO Box 5", "PostalCode", "62701", "Phone", "12", "Email", "bad@@x"),
                R("City", "Springfield", "Email", "info@example.com"));
            Assert.Equal(new[] { "NS01,AS01,AC01,AC11,GS05,PS01,ES10,ES11,ES12,ES01,VR01,VR02,VR03", "NE01,AS02,GS01,PE01,EE01", "AE01,AE02,GE01,ES03" }, results);
            Dictionary<string, string> first = so.OutputBatch.outputRecords[0].fieldAndData;
            Assert.Equal("John Smith", first["MD_NameFull"]);
            Assert.Equal("12 MAIN ST", first["MD_AddressLine1"]);
            Assert.Equal("06270", first["MD_PostalCode"]);
            Assert.Equal("(217) 555-0100", first["MD_Phone"]);
            Assert.Equal("john@gmail.com", first["MD_Email"]);
            Assert.Equal("P", so.OutputBatch.outputRecords[1].fieldAndData["MD_AddressTypeCode"]);
            Assert.Equal("45", so.OutputBatch.outputRecords[2].fieldAndData["MD_DeliverabilityConfidenceScore"]);
        }

        [Fact]
        public void GlobalAddress_GivesVerificationLevels()
        {
            IWS so = Service("GlobalAddress");
            string[] results = Send(so,
                R("AddressLine1", "1 Oak Avenue", "City", "Reno", "State", "NV", "PostalCode", "89501", "Country", "US"),
                R("AddressLine1", "2 Elm St", "PostalCode", "895011234"),
                R("AddressLine1", "3 Pine St", "PostalCode", "12"));
            Assert.Equal(new[] { "AV25,AC11,GS05", "AV24,GS01", "AE01,GE01" }, results);
            Assert.Equal("89501-1234", so.OutputBatch.outputRecords[1].fieldAndData["MD_PostalCode"]);
            Assert.Equal("US", so.OutputBatch.outputRecords[0].fieldAndData["MD_CountryISO3166_1_Alpha2"]);
        }

        [Fact]
        public void GlobalPhone_GivesPhoneCodes()
        {
            IWS so = Service("GlobalPhone");
            Assert.Equal(new[] { "PS01", "PS02", "PE01" }, Send(so, R("Phone", "+1 (217) 555 0100"), R("Phone", "555-0100"), R("Phone", "12")));
            Assert.Equal("(217) 555-0100", so.OutputBatch.outputRecords[0].fieldAndData["MD_Phone"]);
        }

        [Fact]
        public void GlobalEmail_CorrectsUnlessCorrectionIsOff()
        {
            IWS so = Service("GlobalEmail");
            Assert.Equal(new[] { "ES12,ES03", "EE01" }, Send(so, R("Email", "sales@hotmial.com"), R("Email", "no-at-sign")));
            Assert.Equal("sales@hotmail.com", so.OutputBatch.outputRecords[0].fieldAndData["MD_Email"]);
            Assert.Equal("5", so.OutputBatch.outputRecords[1].fieldAndData["MD_DeliverabilityConfidenceScore"]);

            so.ServiceOptions["CorrectionMode"] = "OFF";
            Assert.Equal(new[] { "ES03" }, Send(so, R("Email", "sales@hotmial.com")));
        }

        [Fact]
        public void PropertyLookupDeeds_GoesByGetAndExcusesNoMatch()
        {
            IWS so = Service("PropertyLookupDeeds");
            Assert.Equal(new[] { "YS01" }, Send(so, R("AddressLine1", "5 Elm Drive", "City", "Reno", "State", "NV", "PostalCode", "89501")));
            Assert.Empty(Send(so, R("AddressLine1", "5 Elm Drive")));
            Assert.Equal("GE02", so.StatusMessage);

            // What goes over the wire: a GET with the names as query parameters.
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://localhost:18556/");
                listener.Start();
                string method = null, query = null;
                Thread server = new Thread(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    method = context.Request.HttpMethod;
                    query = Uri.UnescapeDataString(context.Request.Url.Query);
                    byte[] answer = System.Text.Encoding.UTF8.GetBytes("{\"TransmissionResults\": \"\", \"Records\": []}");
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                });
                server.Start();
                so.Endpoint = "http://localhost:18556/PropertyLookupDeeds";
                so.SendToService(new[] { R("AddressLine1", "5 Elm Drive", "PostalCode", "89501") });
                server.Join();
                Assert.Equal("GET", method);
                Assert.Equal("?CustomerID=abc&Options=&Columns=AddressLine1,City,State,PostalCode&RecordID=0&AddressLine1=5 Elm Drive&PostalCode=89501", query);
            }
        }

        [Fact]
        public void FailedRequestsAndRefusedLicence_AreReported()
        {
            IWS so = Service("Personator");
            so.Endpoint = "http://localhost:18599/Personator";
            so.SendToService(new[] { R("FullName", "Ann Lee") });
            Assert.True(so.ErrorStatus);
            Assert.NotEmpty(so.StatusMessage);
            Assert.Empty(so.OutputBatch.outputRecords);

            so = Service("Personator", "");
            Assert.Empty(Send(so, R("FullName", "Ann Lee")));
            Assert.Equal("SE01", so.StatusMessage);
        }
    }
}
