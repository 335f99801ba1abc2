/*
 * Runs Utility.getScriptDetails and minfosAPI.searchPatientMinfos against an HttpListener that
 * answers each SOAP call with a canned reply chosen by the operation named in its SOAPAction
 * header. xUnit builds a new instance per test, so the constructor and Dispose run around each
 * test. The constructor points the shared dispense settings at Minfos on the loopback address and
 * starts the listener; Dispose closes it and restores the earlier settings. The Collection
 * attribute keeps these tests from running in parallel with other tests in the same collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using PH.Common.Integration.Dispense;
using SpecialOrders_Calnetec.Models;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    /// <summary>
    /// The Minfos helpers against a small SOAP stand-in on 127.0.0.1:8090, the port minfosAPI uses.
    /// </summary>
    [Collection("Program settings")]
    public class DispenseTests : IDisposable
    {
        /// <summary>
        /// Open and Close wrap each reply in a SOAP envelope and body.
        /// </summary>
        private const string Open = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>";
        private const string Close = "</s:Body></s:Envelope>";
        /// <summary>
        /// Declares the a prefix used by the canned data elements and the i prefix used for nil
        /// values such as MobilePhone.
        /// </summary>
        private const string Ns = " xmlns:a=\"http://schemas.datacontract.org/2004/07/Minfos\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\"";

        /// <summary>
        /// Keyed by operation name; Serve wraps each entry in an element named after the operation
        /// plus Response. Script 12 has number 000123 and is the one a scan of "123" should find.
        /// No canned script number matches "789", so that lookup is expected to give null.
        /// </summary>
        private static readonly Dictionary<string, string> Replies = new Dictionary<string, string>
        {
            ["SearchForScriptsByDispenseDate"] = "<SearchForScriptsByDispenseDateResult" + Ns + "><a:ScriptIdentifier><a:Code>11</a:Code></a:ScriptIdentifier><a:ScriptIdentifier><a:Code>12</a:Code></a:ScriptIdentifier></SearchForScriptsByDispenseDateResult>",
            ["GetScripts"] = "<GetScriptsResult" + Ns + ">"
                + "<a:Script><a:Code>11</a:Code><a:CustomerCode>7</a:CustomerCode><a:ScriptNumber>000456</a:ScriptNumber><a:Description>OTHER</a:Description><a:DispensedDate>2026-03-01T00:00:00</a:DispensedDate><a:ScriptDate>2026-02-01T00:00:00</a:ScriptDate></a:Script>"
                + "<a:Script><a:Code>12</a:Code><a:CustomerCode>7</a:CustomerCode><a:ScriptNumber>000123</a:ScriptNumber><a:Description>PANADOL OSTEO</a:Description><a:DispensedDate>2026-03-02T00:00:00</a:DispensedDate><a:ScriptDate>2026-02-02T00:00:00</a:ScriptDate></a:Script>"
                + "</GetScriptsResult>",
            ["SearchForCustomersByName"] = "<SearchForCustomersByNameResult" + Ns + "><a:CustomerIdentifier><a:Code>7</a:Code><a:Tag>0</a:Tag></a:CustomerIdentifier></SearchForCustomersByNameResult>",
            ["GetCustomers"] = "<GetCustomersResult" + Ns + "><a:Customer><a:Code>7</a:Code><a:FirstName>JANE</a:FirstName><a:LastName>DOE</a:LastName>"
                + "<a:HomePhone>02 9999 0000</a:HomePhone><a:MobilePhone i:nil=\"true\"/><a:Address><a:Street>1 MAIN ST</a:Street><a:Town>SYDNEY</a:Town></a:Address></a:Customer></GetCustomersResult>",
        };

        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Captured at construction so Dispose can put it back after the test.
        /// </summary>
        private readonly dispenseDetails savedDispense = CalnetecMasterSettings.dispenseConnectionInfo;

        public DispenseTests()
        {
            CalnetecMasterSettings.dispenseConnectionInfo = new dispenseDetails
            {
                dispenseType = DispenseProviderIDs.Minfos,
                dispenseServerIPAddress = "127.0.0.1"
            };
            listener.Prefixes.Add("http://127.0.0.1:8090/");
            listener.Start();
            // Serve runs in the background without being awaited and stops when Dispose closes the
            // listener.
            Task.Run(Serve);
        }

        [Fact]
        public void ScannedMinfosScriptIsReadIntoScriptWithItsPatient()
        {
            Script script = Utility.getScriptDetails("123");

            // The expected values trace the mapping. JANE becomes Jane and PANADOL OSTEO becomes
            // Panadol Osteo, the home phone loses its spaces, the script number keeps its leading
            // zeros, and customer code 7 becomes "7".
            Assert.Equal(new[] { "Jane", "Doe", "Panadol Osteo", "0299990000", "000123", "7" },
                new[] { script.firstName, script.lastName, script.itemName, script.phone, script.scriptNumber, script.customerID });
            // Taken from the script's DispensedDate, not its ScriptDate.
            Assert.Equal(new DateTime(2026, 3, 2), script.DateDispensed);
        }

        [Fact]
        public void MinfosScriptNotDispensedRecentlyGivesNull()
        {
            Assert.Null(Utility.getScriptDetails("789"));
        }

        [Fact]
        public void MinfosPatientSearchMapsCustomers()
        {
            Customer customer = Assert.Single(minfosAPI.searchPatientMinfos("Jane", "Doe"));

            // Here the phone keeps its spaces, unlike in the script lookup, and the street and
            // town are converted to title case.
            Assert.Equal(new[] { "Jane", "Doe", "1 Main St", "Sydney", "02 9999 0000" },
                new[] { customer.firstName, customer.lastName, customer.address, customer.suburb, customer.phone });
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose closes the listener, GetContextAsync throws, and returning ends the
                // loop.
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }

                string action = context.Request.Headers["SOAPAction"] ?? "";
                // For an action such as "…/IService/GetScripts" the quotes are trimmed and the
                // text after the last slash, GetScripts, picks the reply. An action with no slash
                // is used whole, since LastIndexOf gives -1 and the substring starts at 0.
                string operation = action.Trim('"').Substring(action.Trim('"').LastIndexOf('/') + 1);
                string body = Open + "<" + operation + "Response xmlns=\"http://tempuri.org/\">" + Replies[operation] + "</" + operation + "Response>" + Close;
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing the response sends it to the client.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
            CalnetecMasterSettings.dispenseConnectionInfo = savedDispense;
        }
    }
}
