/*
 * Builds the relative endpoint paths the client uses, each made of a group name and an endpoint
 * name joined by a slash. Group names are the private APIFile constants. Endpoint names are
 * private constants inside one nested static class per area, and each public property passes both
 * to CombinePath on every read. For example, APICalls.Orders.Paid reads APIFile.orders and
 * "PaidV223" and returns "orders/PaidV223". No state is kept and no call order matters. A version
 * change means editing one constant, while the property name callers use stays the same.
 */
namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Non-static outer class used only as a container. Callers reach the paths through its nested
    /// classes, for example APICalls.Register.Login, without creating an instance.
    /// </summary>
    public class APICalls
    {
        /// <summary>
        /// Joins the two parts with exactly one slash and no trimming. A trailing slash on path1
        /// gives a doubled slash ("a/" and "b" give "a//b"), and a null part becomes empty text in
        /// the interpolation (null and "b" give "/b"). The result has no leading slash, so it stays
        /// relative. The method is private to APICalls but every nested class can call it, because
        /// nested types can reach the private members of their enclosing type.
        /// </summary>
        private static string CombinePath(string path1, string path2)
        {
            return $"{path1}/{path2}";
        }

        public static class Register
        {
            /// <summary>
            /// Endpoint names keep their exact case and version suffix. CombinePath does no case
            /// folding, so "loginV223" and "LoginV223" would give two different path strings.
            /// </summary>
            const string _Login = "loginV223";
            const string _InsertChemist = "InsertNewChemistV223";
            const string _TokenValidate = "tokenValidateV223";
            const string _PasswordReset = "passwordResetV215";
            const string _Validate = "validateV223";
            /// <summary>
            /// Group prefix for every property in this class. A const may refer to another const,
            /// and its position among the fields does not matter, so Login reads as
            /// "register/loginV223".
            /// </summary>
            const string fileString = APIFile.register;

            /// <summary>
            /// Each property builds a new string on every read instead of caching it. The text is
            /// the same each time, so callers can store or compare the returned value.
            /// </summary>
            public static string Login { get { return CombinePath(fileString, _Login); } }
            public static string InsertChemist { get { return CombinePath(fileString, _InsertChemist); } }
            public static string TokenValidate { get { return CombinePath(fileString, _TokenValidate); } }
            /// <summary>
            /// Versions differ within one group: this path ends in V215 while its siblings end in
            /// V223, so a version change has to be made constant by constant.
            /// </summary>
            public static string PasswordReset { get { return CombinePath(fileString, _PasswordReset); } }
            public static string Validate { get { return CombinePath(fileString, _Validate); } }
        }

        public static class Auth
        {
            const string _EmailTokenValidate = "emailTokenValidateV223";
            const string _ConfirmPassword = "ValidatePasswordV220";
            const string fileString = APIFile.auth;

            /// <summary>
            /// The property name differs from the endpoint it targets: ConfirmPassword reads
            /// "auth/ValidatePasswordV220". When matching a call to an endpoint, search by the
            /// string value rather than the property name.
            /// </summary>
            public static string ConfirmPassword { get { return CombinePath(fileString, _ConfirmPassword); } }
            public static string EmailTokenValidate { get { return CombinePath(fileString, _EmailTokenValidate); } }
        }

        /// <summary>
        /// Chemist settings endpoints under the "alnevan" group.
        /// </summary>
        public static class AlneVan
        {
            /// <summary>
            /// Reads APIFile.alnevan, so ProfileSettings yields "alnevan/profileSettingsV223".
            /// </summary>
            const string fileString = APIFile.alnevan;
            const string _UpdateChemistAppSettings = "AppSettings_UpdateV223";
            const string _getDispenseSystems = "getDispenseSystemsV215";
            const string _updateChemistDispenseSettings = "updateChemistDispenseSettingsV215";
            const string _updateChemistDispenseSiteSettings = "updateChemistDispenseSettingsV215";
            const string _profileSettings = "profileSettingsV223";             
            const string _getDispenseSystemSecurity = "getDispenseSystemSecurityV215";
            /// <summary>
            /// The resend-token endpoint sits under this group, not under register or auth:
            /// ResendToken reads "alnevan/resendTokenV223".
            /// </summary>
            const string _ResendToken = "resendTokenV223";

            public static string UpdateChemistAppSettings { get { return CombinePath(fileString, _UpdateChemistAppSettings); } }
            public static string GetDispenseSystems { get { return CombinePath(fileString, _getDispenseSystems); } }
            public static string UpdateChemistDispenseSettings { get { return CombinePath(fileString, "updateChemistDispenseSettingsV215"); } }
            public static string UpdateChemistDispenseSiteSettings { get { return CombinePath(fileString, "updateChemistDispenseSettingsV215"); } }
            public static string ProfileSettings { get { return CombinePath(fileString, _profileSettings); } }
            public static string GetDispenseSystemSecurity { get { return CombinePath(fileString, _getDispenseSystemSecurity); } }
            public static string ResendToken { get { return CombinePath(fileString, _ResendToken); } }
        }

        public static class Orders
        {
            /// <summary>
            /// All order paths share the "orders" prefix. An endpoint name alone is not unique
            /// across groups: "GetV223" also appears under contactLog, suppliers and category. So
            /// Orders.Get ("orders/GetV223") and ContactLog.GetOrderData ("contactLog/GetV223")
            /// differ only by prefix.
            /// </summary>
            const string fileString = APIFile.orders;
            const string _Get = "GetV223";
            const string _GetOrderWithScriptNumber = "GetOrderWithScriptNumberV223";
            const string _InsertRequested = "insertNewOrderV223";
            const string _InsertOrdered = "insertNewOrderedOrderV223";
            /// <summary>
            /// Underscores are part of the endpoint text, giving
            /// "orders/insertNewSpeedScan_orderedV223" and
            /// "orders/insertNewSpeedScan_requestedV223".
            /// </summary>
            const string _InsertSpeedScanOrdered = "insertNewSpeedScan_orderedV223";
            const string _InsertSpeedScanRequested = "insertNewSpeedScan_requestedV223";
            const string _Ordered = "OrderedV223";
            const string _Paid = "PaidV223";
            const string _Received = "ReceivedV223";
            const string _Finalised = "FinalisedV223";
            const string _Deleted = "DeletedV223";
            const string _OverdueFixed = "OverdueFixedV223";
            const string _UpdateFullOrder = "updateFullOrderV223";
            /// <summary>
            /// Each undo action is a separate path rather than a flag on its forward counterpart:
            /// UndoOrdered reads "orders/UndoOrderedV223", while Ordered reads
            /// "orders/OrderedV223".
            /// </summary>
            const string _UndoOrdered = "UndoOrderedV223";
            const string _UndoAccepted = "UndoAcceptedV223";
            const string _UndoCollected = "UndoCollectedV223";
            const string _ResetDemoData = "resetDemoDataV223";

            public static string InsertRequested { get { return CombinePath(fileString, _InsertRequested); } }
            public static string InsertOrdered { get { return CombinePath(fileString, _InsertOrdered); } }
            public static string Ordered { get { return CombinePath(fileString, _Ordered); } }
            public static string Paid { get { return CombinePath(fileString, _Paid); } }
            public static string Received { get { return CombinePath(fileString, _Received); } }
            public static string Finalised { get { return CombinePath(fileString, _Finalised); } }
            public static string OverdueFixed { get { return CombinePath(fileString, _OverdueFixed); } }
            public static string UndoOrdered { get { return CombinePath(fileString, _UndoOrdered); } }
            public static string UndoAccepted { get { return CombinePath(fileString, _UndoAccepted); } }
            public static string UndoCollected { get { return CombinePath(fileString, _UndoCollected); } }
            public static string UpdateFullOrder { get { return CombinePath(fileString, _UpdateFullOrder); } }
            public static string Deleted { get { return CombinePath(fileString, _Deleted); } }
            public static string Get { get { return CombinePath(fileString, _Get); } }
            public static string GetOrderWithScriptNumber { get { return CombinePath(fileString, _GetOrderWithScriptNumber); } }
            public static string InsertSpeedScanOrdered { get { return CombinePath(fileString, _InsertSpeedScanOrdered); } }
            public static string InsertSpeedScanRequested { get { return CombinePath(fileString, _InsertSpeedScanRequested); } }
            public static string ResetDemoData { get { return CombinePath(fileString, _ResetDemoData); } }
        }

        public static class Reports 
        {
            const string _OrderHistory = "OrderHistoryV223";
            const string _OrderedItems = "OrderedItemsV223";
            const string _CategoryCount = "CategoryCountV223";
            /// <summary>
            /// Declared after the names it is combined with, which constants allow. CategoryCount
            /// reads "reports/CategoryCountV223".
            /// </summary>
            const string fileString = APIFile.reports;

            public static string OrderHistory { get { return CombinePath(fileString, _OrderHistory); } }
            public static string OrderedItems { get { return CombinePath(fileString, _OrderedItems); } }
            public static string CategoryCount { get { return CombinePath(fileString, _CategoryCount); } }
        }

        public static class WaitingLists
        {
            /// <summary>
            /// The group constant is named WaitingList but holds "orderBatches", so
            /// ActiveWaitingLists reads "orderBatches/GetList_ActiveV221". Much of the endpoint
            /// text in this class also uses order-batch wording.
            /// </summary>
            const string fileString = APIFile.WaitingList;
            const string _GetWaitingListData = "GetWaitingListV220";
            const string _UpdateWaitingList = "updateOrderBatchesV215";
            const string _InsertWaitingList = "insertNewOrderBatchV215";
            const string _DeactivateWaitingList = "deactivateOrderBatchV215";
            const string _PatientsOnListToSMS = "getPatientsOnListToSMSV215";
            const string _PatientsOnList = "getPatientsOnListV215";
            /// <summary>
            /// Suffixes V215, V220 and V221 are mixed in this one group, so no single version
            /// applies to all of its paths.
            /// </summary>
            const string _ActiveWaitingLists = "GetList_ActiveV221";
            const string _InactiveWaitingLists = "orderBatchNotActiveV215";
            const string _InsertPatientToWaitingList = "insertPatientToWaitingListV215";
            const string _UpdateWaitingListOrder = "allocateWaitingListOrderV215";
            const string _UpdateOrder = "UpdateWaitingListOrderV215";
            const string _GetOrderInfo = "orderInfoV215";
            const string _ReminderSent = "reminderSentWaitingListOrderV215";
            const string _Reallocate = "ReallocateWaitingListOrderV215";
            const string _Collect = "CollectWaitingListOrderV215";
            const string _UpdateAddedSMS = "UpdateWaitingListAddedSMSV220";
            const string _UpdateArrivedSMS = "UpdateWaitingListArrivedSMSV220";
            const string _UpdateReminderSMS = "UpdateWaitingListReminderSMSV220";

            public static string ActiveWaitingLists { get { return CombinePath(fileString, _ActiveWaitingLists); } }
            public static string InactiveWaitingLists { get { return CombinePath(fileString, _InactiveWaitingLists); } }
            public static string InsertPatientToWaitingList { get { return CombinePath(fileString, _InsertPatientToWaitingList); } }
            public static string PatientsOnListToSMS { get { return CombinePath(fileString, _PatientsOnListToSMS); } }
            public static string PatientsOnList { get { return CombinePath(fileString, _PatientsOnList); } }
            /// <summary>
            /// UpdateOrderAllocated is backed by a constant named _UpdateWaitingListOrder whose
            /// value is "allocateWaitingListOrderV215". UpdateOrder uses
            /// "UpdateWaitingListOrderV215". The constant names and endpoint names cross over, so
            /// check the value before changing either.
            /// </summary>
            public static string UpdateOrderAllocated { get { return CombinePath(fileString, _UpdateWaitingListOrder); } }
            public static string ReminderSent { get { return CombinePath(fileString, _ReminderSent); } }
            public static string UpdateOrder { get { return CombinePath(fileString, _UpdateOrder); } }
            public static string DeactivateWaitingList { get { return CombinePath(fileString, _DeactivateWaitingList); } }
            public static string GetWaitingListData { get { return CombinePath(fileString, _GetWaitingListData); } }
            public static string UpdateWaitingList { get { return CombinePath(fileString, _UpdateWaitingList); } }
            public static string InsertWaitingList { get { return CombinePath(fileString, _InsertWaitingList); } }
            public static string GetOrderInfo { get { return CombinePath(fileString, _GetOrderInfo); } }
            public static string Reallocate { get { return CombinePath(fileString, _Reallocate); } }
            public static string Collect { get { return CombinePath(fileString, _Collect); } }
            public static string UpdateAddedSMS { get { return CombinePath(fileString, _UpdateAddedSMS); } }
            public static string UpdateArrivedSMS { get { return CombinePath(fileString, _UpdateArrivedSMS); } }
            public static string UpdateReminderSMS { get { return CombinePath(fileString, _UpdateReminderSMS); } }
        }

        public static class ContactLog
        {
            const string fileString = APIFile.contactLog;
            const string _Insert = "InsertV223";
            const string _GetAllData = "GetListV223";
            /// <summary>
            /// "contactLog/GetWaitingListV223" is a different path from
            /// WaitingLists.GetWaitingListData ("orderBatches/GetWaitingListV220"): both the group
            /// and the version differ.
            /// </summary>
            const string _getOrderBatchData = "GetWaitingListV223";
            const string _getNewSMSResponses = "GetResponsesV223";
            const string _updateSMSResponse = "UpdateResponseV220";
            const string _getOrderData = "GetV223";
            const string _getByScriptNumber = "GetByScriptNumberV223";
            const string _countByScriptNumber = "countByScriptNumberV223";

            public static string Insert { get { return CombinePath(fileString, _Insert); } }
            public static string GetAllData { get { return CombinePath(fileString, _GetAllData); } }
            public static string GetOrderBatchData { get { return CombinePath(fileString, _getOrderBatchData); } }
            public static string GetNewSMSResponses { get { return CombinePath(fileString, _getNewSMSResponses); } }
            public static string UpdateSMSResponse { get { return CombinePath(fileString, _updateSMSResponse); } }
            public static string GetOrderData { get { return CombinePath(fileString, _getOrderData); } }
            public static string GetByScriptNumber { get { return CombinePath(fileString, _getByScriptNumber); } }
            public static string CountByScriptNumber { get { return CombinePath(fileString, _countByScriptNumber); } }
        }

        public static class ListPages
        {
            /// <summary>
            /// Reads APIFile.orderLists rather than orders, so GetToCollect gives
            /// "orderLists/getToCollectV223".
            /// </summary>
            const string fileString = APIFile.orderLists;
            const string _GetToCollect = "getToCollectV223";
            const string _GetMainPageCount = "getMainPageCountV223";
            const string _GetAwaitingPayment = "getAwaitingPaymentV223";
            const string _GetOverdue = "getOverdueV223";
            const string _GetOnHold = "getOnHoldV223";
            const string _GetToReceive = "getToReceiveV223";
            const string _GetToOrder = "getToOrderV223";
            /// <summary>
            /// The three search endpoints carry lower suffixes (V215, V215 and V220) than the list
            /// getters and AdvancedSearch, which use V223.
            /// </summary>
            const string _OrderIDSearch = "orderIDSearchV215";
            const string _OrderNameSearch = "orderNameSearchV215";
            const string _ScriptNumberSearch = "scriptNumberSearchV220";
            const string _AdvancedSearch = "AdvancedSearchV223";

            public static string GetToCollect { get { return CombinePath(fileString, _GetToCollect); } }
            public static string GetMainPageCount { get { return CombinePath(fileString, _GetMainPageCount); } }
            public static string GetAwaitingPayment { get { return CombinePath(fileString, _GetAwaitingPayment); } }
            public static string GetOverdue { get { return CombinePath(fileString, _GetOverdue); } }
            public static string GetOnHold { get { return CombinePath(fileString, _GetOnHold); } }
            public static string GetToReceive { get { return CombinePath(fileString, _GetToReceive); } }
            public static string GetToOrder { get { return CombinePath(fileString, _GetToOrder); } }
            public static string OrderIDSearch { get { return CombinePath(fileString, _OrderIDSearch); } }
            public static string OrderNameSearch { get { return CombinePath(fileString, _OrderNameSearch); } }
            public static string AdvancedSearch { get { return CombinePath(fileString, _AdvancedSearch); } }
            public static string ScriptNumberSearch { get { return CombinePath(fileString, _ScriptNumberSearch); } }
        }

        public static class Supplier
        {
            /// <summary>
            /// Supplier, Category and Location use the same endpoint names (Get, Insert, Update,
            /// GetList) and differ only by group and suffix. Supplier.GetList gives
            /// "suppliers/GetListV223".
            /// </summary>
            const string fileString = APIFile.suppliers;
            const string _Get = "GetV223";
            const string _Insert = "InsertV223";
            const string _Update = "UpdateV223";
            const string _GetList = "GetListV223";

            public static string Get { get { return CombinePath(fileString, _Get); } }
            public static string Insert { get { return CombinePath(fileString, _Insert); } }
            public static string Update { get { return CombinePath(fileString, _Update); } }
            public static string GetList { get { return CombinePath(fileString, _GetList); } }
        }

        public static class Category
        {
            const string fileString = APIFile.category;
            const string _Get = "GetV223";
            const string _Insert = "InsertV223";
            const string _Update = "UpdateV223";
            /// <summary>
            /// GetList is V220 here while the other category endpoints are V223, giving
            /// "category/GetListV220".
            /// </summary>
            const string _GetList = "GetListV220";
            const string _Notification = "NotificationV223";

            public static string Get { get { return CombinePath(fileString, _Get); } }
            public static string Insert { get { return CombinePath(fileString, _Insert); } }
            public static string Update { get { return CombinePath(fileString, _Update); } }
            public static string GetList { get { return CombinePath(fileString, _GetList); } }
            public static string Notification { get { return CombinePath(fileString, _Notification); } }
        }

        public static class Location
        {
            /// <summary>
            /// Every location endpoint uses V220, so Location.Get reads "locations/GetV220" even
            /// though Supplier.Get and Category.Get use V223.
            /// </summary>
            const string fileString = APIFile.locations;
            const string _Get = "GetV220";
            const string _Insert = "InsertV220";
            const string _Update = "UpdateV220";
            const string _GetList = "GetListV220";

            public static string Get { get { return CombinePath(fileString, _Get); } }
            public static string Insert { get { return CombinePath(fileString, _Insert); } }
            public static string Update { get { return CombinePath(fileString, _Update); } }
            public static string GetList { get { return CombinePath(fileString, _GetList); } }
        }

        public static class License
        {
            const string fileString = APIFile.license;
            /// <summary>
            /// Delete maps to "license/deregisterV215". The property name does not match the
            /// endpoint text.
            /// </summary>
            const string _Delete = "deregisterV215";
            const string _updateComp = "updateCompV223";

            public static string Delete { get { return CombinePath(fileString, _Delete); } }
            public static string UpdateComp { get { return CombinePath(fileString, _updateComp); } }
        }

        public static class CalnetecStaff
        {
            /// <summary>
            /// Same "staff" group as PHAPIStaff. Paths under one prefix can be split across nested
            /// classes without clashing, because only the endpoint names need to differ.
            /// </summary>
            const string fileString = APIFile.staff;
            const string _Get = "GetV220";
            const string _Insert = "InsertV220";
            const string _Update = "UpdateV220";
            const string _UpdateNoPhone = "UpdateNoPhoneV220";
            /// <summary>
            /// CheckLoginCode reads "staff/CheckV220", and GetList is backed by _GetStaffList,
            /// giving "staff/GetListV220".
            /// </summary>
            const string _CheckLoginCode = "CheckV220";
            const string _GetStaffList = "GetListV220";

            public static string Get { get { return CombinePath(fileString, _Get); } }
            public static string Insert { get { return CombinePath(fileString, _Insert); } }
            public static string Update { get { return CombinePath(fileString, _Update); } }
            public static string UpdateNoPhone { get { return CombinePath(fileString, _UpdateNoPhone); } }
            public static string CheckLoginCode { get { return CombinePath(fileString, _CheckLoginCode); } }
            public static string GetList { get { return CombinePath(fileString, _GetStaffList); } }
        }

        /// <summary>
        /// This shares the "staff" group with CalnetecStaff. The property keeps the version suffix in
        /// its name, so a version change would also rename the member.
        /// </summary>
        public static class PHAPIStaff
        {
            const string fileString = APIFile.staff;
            const string _CheckReferralCodeV215 = "checkReferralCodeV215";

            /// <summary>
            /// Resolves to "staff/checkReferralCodeV215".
            /// </summary>
            public static string CheckReferralCodeV215 { get { return CombinePath(fileString, _CheckReferralCodeV215); } }
        }

        public static class Schedules
        {
            /// <summary>
            /// All schedule endpoints use V223, so GetAlertList reads "schedules/GetAlertListV223".
            /// </summary>
            const string fileString = APIFile.schedules;
            const string _Get = "GetV223";
            const string _Insert = "InsertV223";
            const string _Update = "UpdateV223";            
            const string _GetList = "GetListV223";
            const string _Deactivate = "DeactivateV223";
            const string _UpdateNextDate = "UpdateNextDateV223";
            const string _GetAlertList = "GetAlertListV223";

            public static string Get { get { return CombinePath(fileString, _Get); } }
            public static string Insert { get { return CombinePath(fileString, _Insert); } }
            public static string Update { get { return CombinePath(fileString, _Update); } }
            public static string GetList { get { return CombinePath(fileString, _GetList); } }
            public static string GetAlertList { get { return CombinePath(fileString, _GetAlertList); } }
            public static string Deactivate { get { return CombinePath(fileString, _Deactivate); } }
            public static string UpdateNextDate { get { return CombinePath(fileString, _UpdateNextDate); } }
        }

        public static class SMS
        {
            const string fileString = APIFile.sms;
            const string _Get = "GetV220";
            const string _Update = "UpdateV220";
            /// <summary>
            /// Insert targets "sms/InsertUsageV220" rather than a general insert. Template and
            /// schedule inserts have their own properties.
            /// </summary>
            const string _Insert = "InsertUsageV220";
            const string _GetTemplates = "GetTemplatesV223";
            const string _InsertSMSTemplate = "InsertTemplateV223";
            const string _UpdateSMSTemplate = "UpdateTemplateV223";
            /// <summary>
            /// DeleteSMSTemplate reads "sms/DeactivateTemplateV223": the property says delete, but
            /// the endpoint text says deactivate.
            /// </summary>
            const string _DeleteSMSTemplate = "DeactivateTemplateV223";

            /// <summary>
            /// These three keep the suffix in both the constant and the property name, so a version
            /// change would also rename the property callers use.
            /// </summary>
            const string _InsertSMSScheduleV223 = "Insert_SMSScheduleV223";
            const string _GetListSMSScheduleV223 = "GetList_SMSScheduleV223";
            const string _DeleteSMSScheduleV223 = "Delete_SMSScheduleV223";

            public static string Get { get { return CombinePath(fileString, _Get); } }
            public static string Update { get { return CombinePath(fileString, _Update); } }
            public static string Insert { get { return CombinePath(fileString, _Insert); } }
            public static string GetTemplates { get { return CombinePath(fileString, _GetTemplates); } }
            public static string InsertTemplate { get { return CombinePath(fileString, _InsertSMSTemplate); } }
            public static string UpdateTemplate { get { return CombinePath(fileString, _UpdateSMSTemplate); } }
            public static string DeleteSMSTemplate { get { return CombinePath(fileString, _DeleteSMSTemplate); } }

            public static string InsertSMSScheduleV223 { get { return CombinePath(fileString, _InsertSMSScheduleV223); } }
            public static string GetListSMSScheduleV223 { get { return CombinePath(fileString, _GetListSMSScheduleV223); } }
            public static string DeleteSMSScheduleV223 { get { return CombinePath(fileString, _DeleteSMSScheduleV223); } }
        }

        public static class Stripe_Calnetec
        {
            const string _GetCustomerInfo = "getCustomerInfoV215";
            const string _NewBillingSession = "newBillingSessionV215";
            const string _NewSubscription = "newSubscriptionV215";
            const string _NewSubscriptionWithCoupon = "newSubscriptionWithCouponV215";
            /// <summary>
            /// Shares APIFile.stripe with Stripe_PHAPI. NewSubscription, NewSubscriptionWithCoupon
            /// and NewBillingSession return identical strings from both classes, for example
            /// "stripe/newSubscriptionV215".
            /// </summary>
            const string fileString = APIFile.stripe;

            public static string NewSubscription { get { return CombinePath(fileString, _NewSubscription); } }
            public static string NewSubscriptionWithCoupon { get { return CombinePath(fileString, _NewSubscriptionWithCoupon); } }
            public static string GetCustomerInfo { get { return CombinePath(fileString, _GetCustomerInfo); } }
            public static string NewBillingSession { get { return CombinePath(fileString, _NewBillingSession); } }
        }

        /// <summary>
        /// Holds the customer, coupon and plan calls that Stripe_Calnetec lacks, on the same "stripe"
        /// group.
        /// </summary>
        public static class Stripe_PHAPI
        {
            const string _NewSubscription = "newSubscriptionV215";
            const string _NewSubscriptionWithCoupon = "newSubscriptionWithCouponV215";
            const string _NewCustomer = "newCustomerV223";
            const string _CheckCouponV215 = "checkCouponV215";
            const string _GetPlans = "getPlansV223";
            const string _NewBillingSession = "newBillingSessionV215";
            const string fileString = APIFile.stripe;

            public static string NewSubscription { get { return CombinePath(fileString, _NewSubscription); } }
            public static string NewSubscriptionWithCoupon { get { return CombinePath(fileString, _NewSubscriptionWithCoupon); } }
            public static string NewCustomer { get { return CombinePath(fileString, _NewCustomer); } }
            /// <summary>
            /// The property name carries the V215 suffix, so it reads "stripe/checkCouponV215" and
            /// would need renaming with any version change.
            /// </summary>
            public static string CheckCouponV215 { get { return CombinePath(fileString, _CheckCouponV215); } }
            public static string GetPlans { get { return CombinePath(fileString, _GetPlans); } }
            public static string NewBillingSession { get { return CombinePath(fileString, _NewBillingSession); } }
        }

        public static class FredLog
        {
            /// <summary>
            /// All four endpoints use group "fred" and suffix V221, so Delete reads
            /// "fred/DeleteV221".
            /// </summary>
            const string fileString = APIFile.fred;
            const string _Get = "GetV221";
            const string _Insert = "InsertV221";
            const string _Delete = "DeleteV221";
            const string _GetList = "GetListV221";

            public static string Get { get { return CombinePath(fileString, _Get); } }
            public static string Insert { get { return CombinePath(fileString, _Insert); } }
            public static string Delete { get { return CombinePath(fileString, _Delete); } }
            public static string GetList { get { return CombinePath(fileString, _GetList); } }
        }

        /// <summary>
        /// Nested types default to private, so these group names are reachable only inside
        /// APICalls; callers see them only as prefixes of the returned paths. The staff and stripe
        /// constants each serve two classes, so editing a value here changes every path built on
        /// it.
        /// </summary>
        static class APIFile
        {
            public const string auth = "auth";
            public const string register = "register";
            public const string category = "category";
            public const string alnevan = "alnevan";
            public const string contactLog = "contactLog";
            public const string fred = "fred";
            public const string license = "license";
            public const string locations = "locations";
            /// <summary>
            /// The constant name and its value differ: WaitingList holds "orderBatches".
            /// </summary>
            public const string WaitingList = "orderBatches";
            public const string orderLists = "orderLists";
            public const string orders = "orders";
            public const string reports = "reports";
            public const string schedules = "schedules";
            public const string sms = "sms";
            public const string staff = "staff";
            public const string stripe = "stripe";
            public const string suppliers = "suppliers";
        }
    }
}
