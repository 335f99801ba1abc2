/*
 * Defines plain data classes with public get/set properties for the server's replies, login
 * results, dispense connection settings and SMS data. calnetecResponse is a wide envelope: one
 * reply object with a slot for each kind of payload, and a caller reads the slot that matches its
 * request. Members have no initializers, so reference slots the reply leaves unfilled stay null;
 * the only exception is dispenseDetails, whose CurrentLoginDetails field starts as an empty
 * SelectedProviderLoginDetails. None of these classes hold logic.
 */
using System.Collections.Generic;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.SystemSettingsModels;
using PH.Common.Integration.Dispense;

// These Model Classes are used to map JSON results from the endpoint and map to C# Objects.

namespace SpecialOrders_Calnetec
{
    public class calnetecServerResponse
    {
        public bool newToken { get; set; } //tells us if there is a new login token that we should use.
        public string token { get; set; } //where the new token will be stored.
    }

    //the model object used for JSON deserialisation of the CALNETEC API Server.
    public class calnetecResponse
    {
        /// <summary>
        /// Success flag for the call; the payload slots below are independent of it, and nothing
        /// here ties a false Result to them being empty.
        /// </summary>
        public bool Result { get; set; }

        public int newOrderID { get; set; }

        public ChemistProfile chemistProfile { get; set; }

        public dispenseDetails dispenseConnectionInfo { get; set; }

        public ContactLogResponse contactLogResponse { get; set; }

        public StripeInfo stripeInfo { get; set; }

        public List<CustomSMS> customSMS { get; set; }

        public ComboData comboData { get; set; }

        public List<DispenseSystems> dispenseSystems { get; set; }

        public DashboardValues  dashboardValues { get; set; }

        public List<WaitingList> orderBatchList { get; set; }

        public WaitingListOrder orderInBatch { get; set; }

        public List<WaitingListOrder> WaitingListData { get; set; }

        public WaitingList waitingList { get; set; }

        public ReportData reportData { get; set; }

        /// <summary>
        /// Holds one DispenseSystems entry; its name matches the dispenseDetails class, but its
        /// type is DispenseSystems, not dispenseDetails.
        /// </summary>
        public DispenseSystems DispenseDetails { get; set; }

        public SMSProviderDetails smsProviderDetails { get; set; }

        public List<SMSResponse> SMSResponses { get; set; }

        /// <summary>
        /// Qualified as Models.Order, so inside this namespace it resolves to the Models type, not
        /// the SpecialOrders_Calnetec.Order class declared alongside.
        /// </summary>
        public Models.Order order { get; set; }

        public List<Models.Order> orders { get; set; }

        public Category category { get; set; }

        public TerminalResponse terminalResponse { get; set; }

        public Staff staff { get; set; }

        public List<Staff> staffList {get; set; }

        public List<SMSTemplate> SMSTemplates { get; set; }

        public GlobalWarningInfo globalWarningInfo { get; set; }

        
    }

    public class emailResponse
    {
        public string id { get; set; }

        public string message { get; set; }
    }

    public class loginResponse
    {
        public bool Result { get; set; }
        public string API_Token { get; set; }

        public string refreshToken { get; set; }

        public string validationToken { get; set; }

        public string TAC { get; set; }
    }

    public class ComboData
    {
        public List<ContactPrefs> contactPrefList { get; set; }

        public List<Location> locationList { get; set; }

        public List<Category> categoryList { get; set; }

        public List<Staff> StaffList { get; set; }

        public List<Supplier> supplierList { get; set; }
        
    }

    public class CustomSMS
    {
        public string SMSType { get; set; }

        public string SMSText { get; set; }

        /// <summary>
        /// The type is carried twice, as free text in SMSType and as the SMSType enum; nothing here
        /// keeps the two in step.
        /// </summary>
        public SMSType SMSTypeEnum { get; set; }
        

    }

    public class SMSSendData
    {
        public string clickSendID { get; set; }

        public int countSMS { get; set; }

        

    }

    public class dispenseDetails
    {
        public string ServerName { get; set; }
        public string storeKey { get; set; }

        public DispenseProviderIDs dispenseType { get; set; }
        public string dispenseSiteSettings { get; set; }

        public string dispenseServiceSettingsJson { get; set; }

        public string dispenseServerIPAddress { get; set; }

        /// <summary>
        /// A public field rather than a property, created with an empty
        /// SelectedProviderLoginDetails, so reading its members does not start from a null object.
        /// </summary>
        public SelectedProviderLoginDetails CurrentLoginDetails = new SelectedProviderLoginDetails();      
    }

    public class SelectedProviderLoginDetails
    {
        public string dbUser { get; set; }

        public string dbPass { get; set; }

        public string dbTestPass { get; set; }
    }

    /// <summary>
    /// Repeats the three credential strings of SelectedProviderLoginDetails alongside per-system
    /// flags and a raw settings JSON string; nothing here copies values between the two classes.
    /// </summary>
    public class DispenseSystems
    {
        public int dispenseSystemID { get; set;  }

        public string dispenseSystemName { get; set; }

        public bool reqServerName { get; set; }

        public bool reqKey { get; set; }

        public bool isActive { get; set; }

        public string dbUser { get; set; }

        public string dbPass { get; set; }

        public string dbTestPass { get; set; }

        public string serviceSettingsJson { get; set; }

    }


    



}
