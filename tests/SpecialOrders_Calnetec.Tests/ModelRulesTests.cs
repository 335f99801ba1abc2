/*
 * Checks model rules that run without a server. It covers choosing and filling SMS text from the
 * pharmacy profile, mapping statuses to SMS and contact-log types, and speed-scan wording. It also
 * covers phone cleaning and flagging on both Order types, and reading the subscription status from
 * JSON. Tests that set the static master settings belong to a shared collection, so they do not
 * run alongside other classes in it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.Reports;
using SpecialOrders_Calnetec.ViewModels;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    [Collection("CalnetecMasterSettings")]
    public class ModelRulesTests
    {
        [Fact]
        public void CollectSmsIsThePharmacysCollectedWordingFilledForTheOrder()
        {
            // allowSMSResponse is false, which selects the no-reply footer seen in the expected
            // text.
            CalnetecMasterSettings.chemistProfile = new ChemistProfile { chemistName = "Main St Pharmacy", allowSMSResponse = false };
            // Two custom texts are listed so the test proves the Collected text is picked for the
            // ToCollect status, rather than the first entry in the list.
            CalnetecMasterSettings.PharmacyCustomSMS = new List<CustomSMS>
            {
                new CustomSMS { SMSTypeEnum = SMSType.Received, SMSText = "received" },
                new CustomSMS { SMSTypeEnum = SMSType.Collected, SMSText = "{FirstName}, order {OrderNumber} is ready at {PharmacyName}" }
            };

            string text = Utility.replaceSMSVariables(Utility.getSMSText(OrderStatus.ToCollect.ToSMSType()),
                new OrderViewModel { chemOrderID = 42, firstName = "Ann" });

            // {FirstName}, {OrderNumber} (from chemOrderID) and {PharmacyName} (from chemistName)
            // are filled in, then the footer is added after CRLF.
            Assert.Equal("Ann, order 42 is ready at Main St Pharmacy\r\n- NO REPLY -", text);
        }

        [Fact]
        public void OnHoldOrderTextsTheOrderedWording()
        {
            Assert.Equal(SMSType.Ordered, OrderStatus.OnHold.ToSMSType());
        }

        [Fact]
        public void StatusWithoutSmsThrowsButIsStillContactLogged()
        {
            // Collected has no SMS type, so ToSMSType is expected to throw. The contact-log
            // mapping still has an entry for it.
            Assert.Throws<InvalidOperationException>(() => OrderStatus.Collected.ToSMSType());
            Assert.Equal(ContactLogMessageType.Collected, OrderStatus.Collected.ToContactLogMessageType());
        }

        [Theory]
        [InlineData(OrderStatus.ToOrder, "TO BE ORDERED")]
        [InlineData(OrderStatus.NewRequest, "NewRequest")]
        public void SpeedScanNoteShowsSpecialWordingElseTheStatusName(OrderStatus status, string expected)
        {
            // ToOrder has its own wording, while NewRequest falls back to its enum member name.
            Assert.Equal(expected, new SpeedScanNote { newOrderStatus = status }.orderStatusString);
        }

        [Theory]
        [InlineData(SMSType.Requested, "Requested to Order")]
        [InlineData(SMSType.Backorder, "Backorder")]
        public void SmsTypeSentenceFallsBackToTheTypeName(SMSType type, string expected)
        {
            Assert.Equal(expected, type.ToSentence());
        }

        /// <summary>
        /// Each row gives the raw input, the expected stored phone and the expected flag. For
        /// example, "+61412345678" becomes "0412345678" with no flag, and "(02) 9876-5432" loses
        /// its brackets, spaces and dash. Two inputs keep a cleaned number but are flagged TooLong,
        /// and letters give an empty phone flagged Invalid.
        /// </summary>
        public static IEnumerable<object[]> PhoneCases = new[]
        {
            new object[] { "+61412345678", "0412345678", PhoneValidationError.None },
            new object[] { "0061412345678", "1412345678", PhoneValidationError.TooLong },
            new object[] { "(02) 9876-5432", "0298765432", PhoneValidationError.None },
            new object[] { "+61 (02) 9876-5432", "0298765432", PhoneValidationError.TooLong },
            new object[] { "04 abc", "", PhoneValidationError.Invalid },
        };

        [Theory]
        [MemberData(nameof(PhoneCases))]
        public void OrderRowPhoneIsCleanedToTenDigitsAndFlagged(string input, string phone, PhoneValidationError error)
        {
            // The setter does the cleaning, so reading phone back shows the stored form.
            var order = new Models.Order { phone = input };
            Assert.Equal(phone, order.phone);
            Assert.Equal(error, order.phoneValidationError);
        }

        [Theory]
        [MemberData(nameof(PhoneCases))]
        public void DispenseOrderPhoneIsCleanedToTenDigitsAndFlagged(string input, string phone, PhoneValidationError error)
        {
            // The same cases run against the other Order type, so both types must keep identical
            // phone rules.
            var order = new SpecialOrders_Calnetec.Order { phone = input };
            Assert.Equal(phone, order.phone);
            Assert.Equal(error, order.phoneValidationError);
        }

        [Theory]
        [InlineData("past_due", StripeSubStatus.past_due)]
        [InlineData("unpaid", StripeSubStatus.canceled)]
        [InlineData("1", StripeSubStatus.canceled)]
        public void ProfileSubscriptionStatusReadsStripeSpellingAndUnknownAsCanceled(string status, StripeSubStatus expected)
        {
            // The JSON carries the status as lowercase text. A known name maps to its member,
            // while unknown text or the string "1" is expected to map to canceled rather than fail
            // deserialisation.
            var response = JsonConvert.DeserializeObject<calnetecResponse>("{\"chemistProfile\":{\"stripeSubStatus\":\"" + status + "\"}}");
            Assert.Equal(expected, response.chemistProfile.stripeSubStatus);
        }

        [Theory]
        [InlineData("04 abc")]
        [InlineData("0061412345678")]
        public void ValidPhoneAfterAFlaggedOneClearsTheFlag(string flagged)
        {
            var row = new Models.Order { phone = flagged };
            var dispense = new SpecialOrders_Calnetec.Order { phone = flagged };
            row.phone = "0412345678";
            dispense.phone = "0412345678";
            // The flag is recomputed on each assignment, so a valid number clears the flag left by
            // an earlier bad one.
            Assert.Equal(new[] { PhoneValidationError.None, PhoneValidationError.None }, new[] { row.phoneValidationError, dispense.phoneValidationError });
        }
    }
}
