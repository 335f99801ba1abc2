/*
 * Stands up an in-process HTTP listener in place of the dispense service and points the static
 * dispense settings at that provider type with a store key. It then checks that getScriptDetails
 * maps the JSON reply into a Script and sends the store key as a header. xUnit builds a new
 * instance for each test, so the constructor and Dispose start and stop the listener and swap and
 * restore the settings around every test.
 */
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using PH.Common.Integration.Dispense;
using SpecialOrders_Calnetec.Models;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    /// <summary>
    /// A scanned script read from FRED Next, through Utility.getScriptDetails, against a small JSON
    /// service on 127.0.0.1:8091 (the tests' app setting FredNextBaseAddress).
    /// </summary>
    [Collection("Program settings")]
    public class FredNextTests : IDisposable
    {
        /// <summary>
        /// The prefix is fixed, so only one instance can listen at a time. The shared collection
        /// and the assembly-wide ban on parallel runs keep two instances from overlapping.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the settings before
        /// the constructor replaces them. Dispose puts them back.
        /// </summary>
        private readonly dispenseDetails savedDispense = CalnetecMasterSettings.dispenseConnectionInfo;
        /// <summary>
        /// Written by the background listener loop and read by the test after getScriptDetails
        /// returns.
        /// </summary>
        private string storeKeySeen;

        public FredNextTests()
        {
            CalnetecMasterSettings.dispenseConnectionInfo = new dispenseDetails { dispenseType = DispenseProviderIDs.FredNext, storeKey = "STORE1" };
            listener.Prefixes.Add("http://127.0.0.1:8091/fred/");
            listener.Start();
            // Serves requests until Close makes GetContextAsync throw. The catch turns that into a
            // quiet exit of the loop.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); } catch { return; }
                    // Overwritten on every request, so it holds the header from the last request
                    // served.
                    storeKeySeen = context.Request.Headers["StoreKey"];
                    bool known = context.Request.Url.AbsolutePath == "/fred/orders/555";
                    // Only the path for script 555 gets the filled body with status 200. Every
                    // other path gets "{}" with 404.
                    byte[] body = Encoding.UTF8.GetBytes(known ? "{\"customerFirstName\":\"Jane\",\"customerLastName\":\"Doe\",\"customerPhone\":\"0412 345 678\",\"description\":\"Panadol\"}" : "{}");
                    context.Response.StatusCode = known ? 200 : 404;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
        }

        [Fact]
        public void ScannedScriptIsReadFromFredNextIntoScript()
        {
            Script script = Utility.getScriptDetails("555");

            // The phone arrives with spaces and is expected without them. The script number is the
            // one passed in, since the JSON carries none.
            Assert.Equal(new[] { "Jane", "Doe", "0412345678", "Panadol", "555" },
                new[] { script.firstName, script.lastName, script.phone, script.itemName, script.scriptNumber });
            Assert.Equal("STORE1", storeKeySeen);
        }

        [Fact]
        public void UnknownFredNextScriptGivesNull()
        {
            // A 404 for an unknown script is expected to give null rather than an exception.
            Assert.Null(Utility.getScriptDetails("999"));
        }

        public void Dispose()
        {
            // Closing first ends the listener loop before the static settings are restored.
            listener.Close();
            CalnetecMasterSettings.dispenseConnectionInfo = savedDispense;
        }
    }
}
