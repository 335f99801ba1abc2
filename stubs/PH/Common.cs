// Stand-in for the PH.Common library parts the program uses: the logger, the launcher settings contract and a shared HTTP helper.
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PH.Common
{
    public interface ILogger
    {
        void Log(string message);
        void Log(Exception ex);
    }

    /// <summary>
    /// Writes log lines to System.Diagnostics.Trace; a failing trace listener is ignored.
    /// </summary>
    public class TraceLogger : ILogger
    {
        void ILogger.Log(string message)
        {
            try { Trace.WriteLine(message); }
            catch { }
        }

        void ILogger.Log(Exception ex)
        {
            try { Trace.TraceError(ex?.ToString()); }
            catch { }
        }
    }

    /// <summary>
    /// What one HTTP exchange answered.
    /// </summary>
    internal sealed class HttpReply
    {
        public bool IsSuccessStatusCode { get; set; }
        public int StatusCode { get; set; }
        public string ReasonPhrase { get; set; }
        public string Body { get; set; }
    }

    /// <summary>
    /// Sends one request and reads the whole reply, blocking the caller. It runs on the thread pool so that
    /// a caller on the UI thread cannot deadlock; a timeout throws OperationCanceledException.
    /// </summary>
    internal static class HttpExchange
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        internal static HttpReply Send(HttpRequestMessage request, TimeSpan timeout)
        {
            using (var cancel = new CancellationTokenSource(timeout))
            {
                return Task.Run(async () =>
                {
                    using (HttpResponseMessage response = await Client.SendAsync(request, cancel.Token).ConfigureAwait(false))
                    {
                        string body = response.Content == null ? "" : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        return new HttpReply
                        {
                            IsSuccessStatusCode = response.IsSuccessStatusCode,
                            StatusCode = (int)response.StatusCode,
                            ReasonPhrase = response.ReasonPhrase,
                            Body = body ?? ""
                        };
                    }
                }).GetAwaiter().GetResult();
            }
        }
    }
}

namespace PH.Common.Integration.Launcher
{
    public interface IApplicationSettings
    {
        string Name { get; }
        bool IsActive { get; set; }
        object SettingsUserControl { get; }
        object SettingsViewModel { get; }
    }
}
