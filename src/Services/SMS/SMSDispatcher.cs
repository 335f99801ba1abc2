/*
 * Sends SMS through an ISMSProvider and, after each successful send, records the message ID and
 * message count through the API. The provider comes from the SmsProvider setter first, then from
 * the lazily resolved constructor argument; if neither is available, the getter throws.
 */
using System;
using System.Diagnostics;
using PH.Common.SMS;

namespace SpecialOrders_Calnetec.Services.SMS
{
    public class SMSDispatcher : ISMSDispatcher
    {
        private readonly Lazy<ISMSProvider> _lazySmsProvider;

        

        private ISMSProvider _smsProvider;
        public ISMSProvider SmsProvider 
        {
            // The lazy provider is only created on first use, not in the constructor.
            get => _smsProvider ?? _lazySmsProvider?.Value ?? throw new ArgumentException($"{nameof(SmsProvider)} dependency was not provided.");
            set => _smsProvider = value;
        }
        
        public SMSDispatcher(Lazy<ISMSProvider> sMSProvider = null)
        {
            _lazySmsProvider = sMSProvider;
        }

        SMSResponse ISMSDispatcher.SendSMS(SMSRequest request)
        {
            SMSResponse response = SmsProvider.SendSMS(request);
            updateSMSStatistics(response);
            return response;
        }

        private void updateSMSStatistics(SMSResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // A failed send goes back to the caller without being recorded.
            if (response.IsSuccessful is false)
            {
                return;
            }

            SMSSendData smsSendData = new SMSSendData
            {
                clickSendID = response.MessageId,
                countSMS = response.MessageCount
            };
            try
            {
                CalnetecApi.Insert(APICalls.SMS.Insert, smsSendData);
            }
            catch (Exception e)
            {
                // A failed insert is only traced, so the response still reaches the caller.
                System.Diagnostics.Trace.TraceError(e.ToString());
                //Expected. Internet is not required for task to continue.
            }
        }

    }
}
