/*
 * Reads patient and script rows from the POSWorks SQL database with Dapper and maps them onto the
 * app's Script and Customer models, title-casing names and addresses. Each query opens its own
 * connection from the local connection string and disposes it on return. getOrderFromScript chains
 * a script lookup into a patient lookup by the script's PatientId. searchPatientPosworks chains a
 * prefix name search into conversion. testPosworks instead builds an Integrations connection
 * string from the master dispense settings and reports whether it opens.
 */
using AutoMapper;
using Dapper;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Posworks;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
namespace SpecialOrders_Calnetec
{
    public static class posworksAPI
    {
        public static posworksPatientData getCustomerData(string patientID)
        {
            using (IDbConnection connection = new SqlConnection(CalnetecLocalSettings.dbConString))
            {
                // The ID is passed as a Dapper parameter, and FirstOrDefault yields null when no
                // patient matches.
                return connection.Query<posworksPatientData>("SELECT * FROM zephyr.Patient WHERE PatientId = @patientID", new { patientID }).FirstOrDefault();
            }
        }
        public static Script getOrderFromScript(string scriptNumber)
        {
            // Any exception thrown while looking up or mapping is logged and turned into a null
            // return, the same result as an unknown script number, so callers only need a null
            // check.
            Script newOrder = new Script();
            try
            {
                var orderInfo = getScriptInfo(scriptNumber);
                if (orderInfo == null)
                {
                    return null;
                }
                var patientInfo = getCustomerData(orderInfo.PatientId);
                newOrder.itemName = orderInfo.DrugDescriptionDispensed.ToTitleCase();
                newOrder.firstName = patientInfo.FirstName.ToTitleCase();
                newOrder.lastName = patientInfo.LastName.ToTitleCase();

                newOrder.phone = patientInfo.custPhone;

                newOrder.scriptNumber = orderInfo.scriptNumber;
                newOrder.DatePrescribed = orderInfo.PrescribedDate;
                newOrder.DateDispensed = orderInfo.DispensedDate;
                return newOrder;
            }
            catch (Exception e)
            {
                Utility.LogFile("PosWorksLogging: " + e.Message, "Threw to Catch in getOrderFromScript", "getOrderFromScript", e.LineNumber(), "utility", false, false);
                return null;
            }
        }

        private static posworksScriptData getScriptInfo(string scriptNumber)
        {
            using (IDbConnection connection = new SqlConnection(CalnetecLocalSettings.dbConString))
            {
                // The caller's script number is matched against the scriptID column, and the
                // method returns null when no row matches.
                return connection.Query<posworksScriptData>("SELECT * FROM zephyr.Script WHERE scriptID = @scriptID", new { scriptID = scriptNumber }).FirstOrDefault();
            }
        }

        public static bool testPosworks(bool useNamedPipes = true)
        {
            string connectionString;
            // With named pipes, Data Source uses the np:\\server\pipe\MSSQL$POSWORKS\sql\query
            // form, which addresses the POSWORKS SQL Server instance's pipe. Otherwise it uses
            // server\POSWORKS over the default protocol. Both branches use SQL authentication with
            // the current dispense login.
            if (useNamedPipes)
            {
                connectionString = "Data Source= np:\\\\" +
                                   CalnetecMasterSettings.dispenseConnectionInfo.ServerName + "\\pipe\\MSSQL$POSWORKS\\sql\\query;" +
                                   "Initial Catalog=Integrations;User ID =" + CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbUser + ";Password=" + CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbPass + ";" +
                                   "Integrated Security=false;";
            }
            else
            {
                connectionString = "Data Source= " +
                                   CalnetecMasterSettings.dispenseConnectionInfo.ServerName + "\\POSWORKS;" +
                                   "Initial Catalog=Integrations;User ID =" + CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbUser + ";Password=" + CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbPass + ";" +
                                   "Integrated Security=false;";
            }
            // Whatever Utility.openDispenseDatabase returns for the new connection is the test
            // result.
            return Utility.openDispenseDatabase(new SqlConnection(connectionString), connectionString);
        }

        public static List<posworksPatientData> getCustomers(string firstName, string lastName)
        {
            using (SqlConnection connection = new SqlConnection(CalnetecLocalSettings.dbConString))
            {
                // Both names get a trailing % so that LIKE performs a prefix match. For example,
                // "Sm" and "Jo" become "Sm%" and "Jo%", which match Smith, John. An empty name
                // becomes "%" and matches any non-null value.
                return connection.Query<posworksPatientData>("SELECT * FROM zephyr.Patient WHERE LastName LIKE @lastName AND FirstName LIKE @firstName", new { lastName = lastName + "%", firstName = firstName + "%" }).ToList();
            }
        }
        public static List<Customer> searchPatientPosworks(string firstName, string lastName)
        {
            return ConvertPosWorksToCustomer(getCustomers(firstName, lastName));

        }

        /// <summary>
        /// Maps each row, in order, to a Customer with title-cased name, address and suburb,
        /// copying the phone unchanged; an empty input gives an empty list.
        /// </summary>
        private static List<Customer> ConvertPosWorksToCustomer(List<posworksPatientData> dispenseData)
        {
            List<Customer> searchResults = new List<Customer>();
            foreach (var customerEntry in dispenseData)
            {
                searchResults.Add(new Customer()
                {
                    firstName = customerEntry.FirstName.ToTitleCase(),
                    lastName = customerEntry.LastName.ToTitleCase(),
                    address = customerEntry.Address.ToTitleCase(),
                    suburb = customerEntry.Suburb.ToTitleCase(),
                    phone = customerEntry.custPhone
                });
            }
            return searchResults;
        }
    }
}
