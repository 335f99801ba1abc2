/*
 * Debounces an action so that a burst of calls runs it only once, after the delay has passed since
 * the last call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

internal static class ActionExtensions
{
    public static Action Debounce(this Action action, int milliseconds = 300)
    {
        CancellationTokenSource lastCancellationToken = null;

        return () =>
        {
            // The token source captured above is shared by every call. Cancelling it drops the
            // still-pending run, so calls 100 ms apart with the default 300 ms run only the last
            // one.
            lastCancellationToken?.Cancel();
            try
            {
                lastCancellationToken?.Dispose();
            }
            catch { }
            var tokenSource = lastCancellationToken = new CancellationTokenSource();

            Task.Delay(milliseconds).ContinueWith(task => { action(); }, tokenSource.Token);
        };
    }
}
