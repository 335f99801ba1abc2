// Stand-in for the PH.SMS.SMSBroadcast, PH.SMS.Cellcast and PH.SMS.Chatti gateway libraries: one HTTP request per SMS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PH.Common;
using PH.Common.SMS;

namespace PH.SMS
{
    /// <summary>
    /// What the three gateways share: checks the settings, sends one HTTP request, turns the reply into an
    /// SMSResponse. Never returns null and never throws. Only this assembly can derive from it.
    /// </summary>
    public abstract class SMSProviderBase : ISMSProvider
    {
        private static readonly TimeSpan SendTimeout = TimeSpan.FromSeconds(30);

        private readonly string _overrideMobileNumber;

        private protected SMSProviderBase(ISMSSettingsProvider settings, string overrideMobileNumber)
        {
            Settings = settings;
            _overrideMobileNumber = overrideMobileNumber;
        }

        private protected ISMSSettingsProvider Settings { get; }

        private protected abstract string GatewayName { get; }

        /// <summary>
        /// The settings this gateway cannot send without, by name.
        /// </summary>
        private protected abstract IEnumerable<KeyValuePair<string, string>> RequiredSettings();

        private protected abstract HttpRequestMessage BuildRequest(string phoneNumber, string message);

        /// <summary>
        /// The gateway's message id in a 2xx reply, or null when the reply does not report a sent message.
        /// </summary>
        private protected abstract string ReadMessageId(string replyBody);

        public SMSResponse SendSMS(SMSRequest request)
        {
            string message = request?.Message ?? "";
            int count = SmsSegments.Count(message);
            try
            {
                string phoneNumber = string.IsNullOrWhiteSpace(_overrideMobileNumber) ? request?.PhoneNumber : _overrideMobileNumber;
                if (string.IsNullOrWhiteSpace(phoneNumber))
                {
                    return Failed("no phone number was given", count);
                }
                if (Settings == null)
                {
                    return Failed("no SMS settings are available", count);
                }
                string missing = RequiredSettings().Where(s => string.IsNullOrWhiteSpace(s.Value)).Select(s => s.Key).FirstOrDefault();
                if (missing != null)
                {
                    return Failed($"the setting {missing} is not configured", count);
                }

                HttpReply reply;
                using (HttpRequestMessage httpRequest = BuildRequest(phoneNumber.Trim(), message))
                {
                    reply = HttpExchange.Send(httpRequest, SendTimeout);
                }

                if (!reply.IsSuccessStatusCode)
                {
                    return Failed($"the gateway answered {reply.StatusCode} {reply.ReasonPhrase} {reply.Body}".TrimEnd(), count);
                }
                string messageId = ReadMessageId(reply.Body);
                if (string.IsNullOrEmpty(messageId))
                {
                    return Failed($"the gateway did not report the message as sent: {reply.Body}", count);
                }
                return new SMSResponse { IsSuccessful = true, MessageId = messageId, MessageCount = count, Response = reply.Body };
            }
            catch (OperationCanceledException)
            {
                return Failed($"the gateway did not answer within {SendTimeout.TotalSeconds} seconds", count);
            }
            catch (Exception ex)
            {
                return Failed(ex.Message, count);
            }
        }

        private SMSResponse Failed(string reason, int count)
        {
            return new SMSResponse { IsSuccessful = false, MessageId = null, MessageCount = count, Response = $"{GatewayName}: {reason}" };
        }

        private protected static KeyValuePair<string, string> Setting(string name, string value)
        {
            return new KeyValuePair<string, string>(name, value);
        }

        private protected static HttpRequestMessage JsonPost(string endpoint, object body)
        {
            return new HttpRequestMessage(HttpMethod.Post, endpoint)
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };
        }

        /// <summary>
        /// The first property of that name anywhere in a JSON reply, as text; null when there is none.
        /// </summary>
        private protected static string JsonValue(string replyBody, string propertyName)
        {
            JContainer reply = JToken.Parse(replyBody) as JContainer;
            JProperty property = reply?.DescendantsAndSelf().OfType<JProperty>()
                .FirstOrDefault(p => string.Equals(p.Name, propertyName, StringComparison.OrdinalIgnoreCase));
            return property?.Value is JValue value ? Convert.ToString(value.Value, CultureInfo.InvariantCulture) : null;
        }
    }
}

namespace PH.SMS.SMSBroadcast
{
    /// <summary>
    /// Posts a form (username, password, to, from, message) to SMSBroadcastEndpoint. The reply is text;
    /// a sent message reads "OK: number: id".
    /// </summary>
    public class SMSProvider : SMSProviderBase
    {
        public SMSProvider(ISMSSettingsProvider settings) : base(settings, null) { }

        private protected SMSProvider(ISMSSettingsProvider settings, string overrideMobileNumber) : base(settings, overrideMobileNumber) { }

        private protected override string GatewayName => "SMS Broadcast";

        private protected override IEnumerable<KeyValuePair<string, string>> RequiredSettings()
        {
            yield return Setting(nameof(ISMSSettingsProvider.SMSBroadcastEndpoint), Settings.SMSBroadcastEndpoint);
            yield return Setting(nameof(ISMSSettingsProvider.SMSBroadcastUserName), Settings.SMSBroadcastUserName);
            yield return Setting(nameof(ISMSSettingsProvider.SMSBroadcastPassword), Settings.SMSBroadcastPassword);
        }

        private protected override HttpRequestMessage BuildRequest(string phoneNumber, string message)
        {
            var form = new Dictionary<string, string>
            {
                ["username"] = Settings.SMSBroadcastUserName,
                ["password"] = Settings.SMSBroadcastPassword,
                ["to"] = phoneNumber,
                ["from"] = Settings.PharmacySMSName ?? "",
                ["message"] = message
            };
            return new HttpRequestMessage(HttpMethod.Post, Settings.SMSBroadcastEndpoint) { Content = new FormUrlEncodedContent(form) };
        }

        private protected override string ReadMessageId(string replyBody)
        {
            string line = (replyBody ?? "").Trim().Split('\n')[0].Trim();
            if (!line.StartsWith("OK", StringComparison.OrdinalIgnoreCase)) return null;
            return line.Split(':').Last().Trim();
        }
    }

    /// <summary>
    /// Sends every message to the override number instead of the requested one.
    /// </summary>
    public class RedirectSMSProvider : SMSProvider
    {
        public RedirectSMSProvider(ISMSSettingsProvider settings, string overrideMobileNumber) : base(settings, overrideMobileNumber) { }
    }
}

namespace PH.SMS.Cellcast
{
    /// <summary>
    /// Posts JSON (sms_text, numbers, from) to SMSEndpointCellcast with the key in the APPKEY header; the id
    /// is the reply's "message_id".
    /// </summary>
    public class SMSProvider : SMSProviderBase
    {
        public SMSProvider(ISMSSettingsProvider settings) : base(settings, null) { }

        private protected SMSProvider(ISMSSettingsProvider settings, string overrideMobileNumber) : base(settings, overrideMobileNumber) { }

        private protected override string GatewayName => "Cellcast";

        private protected override IEnumerable<KeyValuePair<string, string>> RequiredSettings()
        {
            yield return Setting(nameof(ISMSSettingsProvider.SMSEndpointCellcast), Settings.SMSEndpointCellcast);
            yield return Setting(nameof(ISMSSettingsProvider.SMSAPIKey), Settings.SMSAPIKey);
        }

        private protected override HttpRequestMessage BuildRequest(string phoneNumber, string message)
        {
            HttpRequestMessage request = JsonPost(Settings.SMSEndpointCellcast, new
            {
                sms_text = message,
                numbers = new[] { phoneNumber },
                from = Settings.PharmacySMSName ?? ""
            });
            request.Headers.Add("APPKEY", Settings.SMSAPIKey);
            return request;
        }

        private protected override string ReadMessageId(string replyBody)
        {
            return JsonValue(replyBody, "message_id");
        }
    }

    /// <summary>
    /// Sends every message to the override number instead of the requested one.
    /// </summary>
    public class RedirectSMSProvider : SMSProvider
    {
        public RedirectSMSProvider(ISMSSettingsProvider settings, string overrideMobileNumber) : base(settings, overrideMobileNumber) { }
    }
}

namespace PH.SMS.Chatti
{
    /// <summary>
    /// Posts JSON (to, from, message) to ChattiEndpoint with the key and secret as basic authentication; the
    /// id is the reply's "id".
    /// </summary>
    public class SMSProvider : SMSProviderBase
    {
        public SMSProvider(ISMSSettingsProvider settings) : base(settings, null) { }

        private protected SMSProvider(ISMSSettingsProvider settings, string overrideMobileNumber) : base(settings, overrideMobileNumber) { }

        private protected override string GatewayName => "Chatti";

        private protected override IEnumerable<KeyValuePair<string, string>> RequiredSettings()
        {
            yield return Setting(nameof(ISMSSettingsProvider.ChattiEndpoint), Settings.ChattiEndpoint);
            yield return Setting(nameof(ISMSSettingsProvider.ChattiAPIKey), Settings.ChattiAPIKey);
            yield return Setting(nameof(ISMSSettingsProvider.ChattiAPISecret), Settings.ChattiAPISecret);
        }

        private protected override HttpRequestMessage BuildRequest(string phoneNumber, string message)
        {
            HttpRequestMessage request = JsonPost(Settings.ChattiEndpoint, new
            {
                to = phoneNumber,
                from = Settings.PharmacySMSName ?? "",
                message
            });
            string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(Settings.ChattiAPIKey + ":" + Settings.ChattiAPISecret));
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", credentials);
            return request;
        }

        private protected override string ReadMessageId(string replyBody)
        {
            return JsonValue(replyBody, "id");
        }
    }

    /// <summary>
    /// Sends every message to the override number instead of the requested one.
    /// </summary>
    public class RedirectSMSProvider : SMSProvider
    {
        public RedirectSMSProvider(ISMSSettingsProvider settings, string overrideMobileNumber) : base(settings, overrideMobileNumber) { }
    }
}
