/*
 * Defines plain data types: a token reply, a patient, a script, and a stock Item that holds lists
 * of APN and PDE entries. Only zDispensePatientData contains logic. Its custPhone reads the first
 * non-empty value of mobileNumber and phoneNumber, and writes only to mobileNumber. Everything
 * else is stored and returned as assigned.
 */
using System;
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models.ZDispense
{
    public class tokenResponse
    {
        public string token { get; set; }
    }

    public class zDispensePatientData
    {
        /// <summary>
        /// A public field, unlike the properties around it, so property-only mechanisms such as WPF
        /// data binding do not see it.
        /// </summary>
        public string surname;
        public string id { get; set; }
        public string firstName { get; set; }
        /// <summary>
        /// Reading prefers mobileNumber, then phoneNumber, then an empty string, and never returns
        /// null. Writing sets only mobileNumber. Example: with phoneNumber "0298765432", setting
        /// custPhone to "" stores "" in mobileNumber, and the next read returns "0298765432".
        /// </summary>
        public string custPhone { 
            get
            {
                if(!string.IsNullOrEmpty(mobileNumber))
                {
                    return mobileNumber;
                }
                else if (!string.IsNullOrEmpty(phoneNumber))
                {
                    return phoneNumber;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                mobileNumber = value;
            }
        }
        public string homeAddress { get; set; }
        public string homeSuburb { get; set; }
        public string phoneNumber { get; set; }
        public string mobileNumber { get; set; }
    }

    public class zDispenseScriptData
    {
        public string id { get; set; }
        public string scriptNo { get; set; }
        public string patientID { get; set; }
        public string drugDispensedName { get; set; }
        public DateTime prescriptionDate { get; set; }
        public DateTime dispensedDate { get; set; }
    }

    public class APN
    {
        public string Id { get; set; }
        public string StockId { get; set; }
        public string Apn { get; set; }
        /// <summary>
        /// Stored as given; nothing in these types limits how many entries in a list carry the
        /// flag.
        /// </summary>
        public bool IsDefault { get; set; }
    }

    public class PDE
    {
        public string Id { get; set; }
        public string StockId { get; set; }
        public string SupplierId { get; set; }
        public string SupplierCode { get; set; }
        public string SupplierDescription { get; set; }
        public string Pde { get; set; }
        public bool IsDefault { get; set; }
    }

    public class Item
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public string DispenseName { get; set; }
        /// <summary>
        /// Typed as object, so its runtime type depends on the deserialiser and readers must check
        /// it before use. The same holds for the other object members of Item.
        /// </summary>
        public object DisplayDescription { get; set; }
        public object DepartmentName { get; set; }
        public object DepartmentID { get; set; }
        public object SubDepartmentName { get; set; }
        public object SubDepartmentID { get; set; }
        public object ManufacturerName { get; set; }
        public object RobotDrugCode { get; set; }
        public string ScheduleCode { get; set; }
        public string ApfWarnings { get; set; }
        public List<string> PBSCodes { get; set; }
        public object DrugType { get; set; }
        public string PBSManufacturerCode { get; set; }
        public int CartonSize { get; set; }
        /// <summary>
        /// A double, unlike the integer stock levels that follow, so it can hold fractional values.
        /// </summary>
        public double TotalSOH { get; set; }
        public int MOQ { get; set; }
        public int MinStockLevel { get; set; }
        public int MaxStockLevel { get; set; }
        public int StockInOrder { get; set; }
        public bool AuthReq { get; set; }
        public bool IsEthical { get; set; }
        public bool IsSoldByWeight { get; set; }
        public bool IsRobotDrug { get; set; }
        /// <summary>
        /// Not nullable, so an absent value leaves DateTime.MinValue rather than null. LastInvDate
        /// and LastModified behave the same way.
        /// </summary>
        public DateTime LastSoldDate { get; set; }
        public DateTime LastInvDate { get; set; }
        public List<APN> APNs { get; set; }
        public List<PDE> PDEs { get; set; }
        public object FullName { get; set; }
        public object Height { get; set; }
        public object Length { get; set; }
        public object Width { get; set; }
        public object Weight { get; set; }
        public object Volume { get; set; }
        public object MaxPurchasesPerCustomer { get; set; }
        public object AdditionalDetails { get; set; }
        public DateTime LastModified { get; set; }
        public bool IsOnline { get; set; }
    }

}
