// Stand-in for the PH.Common.SMS library part the program uses: the SMS contracts and the debug provider.
using System;
using System.Diagnostics;

namespace PH.Common.SMS
{
    public class SMSRequest
    {
        public string PhoneNumber { get; set; }
        public string Message { get; set; }
    }

    public class SMSResponse
    {
        public bool IsSuccessful { get; set; }
        public string MessageId { get; set; }
        /// <summary>
        /// Billed SMS segments.
        /// </summary>
        public int MessageCount { get; set; }
        /// <summary>
        /// Human-readable result: the gateway's reply, or why the send failed.
        /// </summary>
        public string Response { get; set; }
    }

    public interface ISMSProvider
    {
        SMSResponse SendSMS(SMSRequest request);
    }

    public interface ISMSDispatcher
    {
        SMSResponse SendSMS(SMSRequest request);
    }

    public interface ISMSSettingsProvider
    {
        string PharmacySMSName { get; }
        string SMSBroadcastUserName { get; }
        string SMSBroadcastPassword { get; }
        bool AllowSMSResponse { get; }
        string SMSEndpointCellcast { get; }
        string SMSAPIKey { get; }
        string SMSBroadcastEndpoint { get; }
        int StandardSMSProviderId { get; }
        int ResponseSMSProviderId { get; }
        string ChattiEndpoint { get; }
        string ChattiAPIKey { get; }
        string ChattiAPISecret { get; }
        string AppName { get; }
    }

    /// <summary>
    /// Sends nothing: writes the number and text to the trace and reports the message as sent.
    /// </summary>
    public class DebugSMSProvider : ISMSProvider
    {
        public SMSResponse SendSMS(SMSRequest request)
        {
            string message = request?.Message ?? "";
            Trace.WriteLine($"DebugSMSProvider: SMS to {request?.PhoneNumber}: {message}");
            return new SMSResponse
            {
                IsSuccessful = true,
                MessageId = "DEBUG-" + Guid.NewGuid().ToString(),
                MessageCount = SmsSegments.Count(message),
                Response = "Debug provider: written to the trace, not really sent"
            };
        }
    }

    /// <summary>
    /// Counts billed SMS segments: 160 characters in one GSM-7 message or 153 per part, 70 in one UCS-2
    /// message or 67 per part. GSM-7 extension characters take two places. At least one.
    /// </summary>
    internal static class SmsSegments
    {
        private const string Gsm7Basic =
            "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?" +
            "¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà";
        private const string Gsm7Extension = "\f^{}\\[~]|€";

        internal static int Count(string message)
        {
            message = message ?? "";
            int gsmLength = 0;
            foreach (char c in message)
            {
                if (Gsm7Basic.IndexOf(c) >= 0)
                {
                    gsmLength += 1;
                }
                else if (Gsm7Extension.IndexOf(c) >= 0)
                {
                    gsmLength += 2;
                }
                else
                {
                    return Parts(message.Length, 70, 67);
                }
            }
            return Parts(gsmLength, 160, 153);
        }

        private static int Parts(int length, int single, int perPart)
        {
            if (length <= single) return 1;
            return (length + perPart - 1) / perPart;
        }
    }
}
