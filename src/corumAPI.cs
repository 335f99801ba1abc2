/*
 * Gives the dispense screens patient search and script lookup against Corum. testCorum builds its
 * connection string from the dispense settings and only tests it through
 * Utility.openDispenseDatabase, while the two readers open a new connection on
 * CalnetecLocalSettings.dbConString for each call. Dapper maps each result column onto the
 * Customer or ScriptData property of the same name, which is why the SQL aliases its columns, and
 * text fields are title-cased before they are returned. Failures in getOrderFromScript are logged
 * and give null; searchPatientCorum catches nothing, so its exceptions reach the caller.
 */
using Dapper;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Corum;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Reads patients and scripts from the Corum SQL Server database. The connection uses the
    /// server name and SQL login from the dispense settings and the login's default database.
    /// </summary>
    public static class corumAPI
    {
        public static bool testCorum()
        {
            // The builder quotes each value itself, so a password holding ';' or '=' stays one
            // value in the string.
            string connectionString = new SqlConnectionStringBuilder
            {
                DataSource = CalnetecMasterSettings.dispenseConnectionInfo.ServerName,
                UserID = CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbUser,
                Password = CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbPass
            }.ConnectionString;

            // The connection and its string go together to Utility.openDispenseDatabase, whose
            // answer is returned as it is.
            return Utility.openDispenseDatabase(new SqlConnection(connectionString), connectionString);
        }

        public static List<Customer> searchPatientCorum(string firstName, string lastName)
        {
            using (SqlConnection connection = new SqlConnection(CalnetecLocalSettings.dbConString))
            {
                const string SQL = "SELECT FirstName AS firstName, LastName AS lastName, Address AS address, Suburb AS suburb, PhoneNumber AS phone FROM Person WHERE LastName LIKE @lastName AND FirstName LIKE @firstName";
                // Each name gets a trailing %, so this is a prefix match: lastName "Sm" finds
                // "Smith", and an empty name matches any non-null value.
                List<Customer> customers = connection.Query<Customer>(SQL, new { lastName = lastName + "%", firstName = firstName + "%" }).ToList();
                foreach (Customer customer in customers)
                {
                    // Names, address and suburb are recased for display; phone is returned as
                    // stored.
                    customer.firstName = customer.firstName.ToTitleCase();
                    customer.lastName = customer.lastName.ToTitleCase();
                    customer.address = customer.address.ToTitleCase();
                    customer.suburb = customer.suburb.ToTitleCase();
                }

                return customers;
            }
        }

        /// <summary>
        /// Returns null when the script is not found or the lookup fails.
        /// </summary>
        public static Script getOrderFromScript(string scriptNumber)
        {
            try
            {
                ScriptData scriptData;
                using (SqlConnection connection = new SqlConnection(CalnetecLocalSettings.dbConString))
                {
                    const string SQL = "SELECT s.ScriptID, s.PersonID, p.LastName, p.FirstName, p.PhoneNumber, s.tradename, s.ScriptNumber, s.DatePrescribed, s.DateDispensed FROM Script s INNER JOIN Person p ON p.PersonID = s.PersonID WHERE s.ScriptNumber = @scriptNumber";
                    // The join gives patient and script in one row; when several scripts share the
                    // number, only the first row is used.
                    scriptData = connection.Query<ScriptData>(SQL, new { scriptNumber }).FirstOrDefault();
                }

                if (scriptData == null)
                {
                    return null;
                }

                // A missing phone number becomes an empty string; the dates are passed on
                // unchanged.
                return new Script
                {
                    scriptID = scriptData.ScriptID,
                    customerID = scriptData.PersonID,
                    firstName = scriptData.FirstName.ToTitleCase(),
                    lastName = scriptData.LastName.ToTitleCase(),
                    itemName = scriptData.tradename.ToTitleCase(),
                    phone = scriptData.PhoneNumber ?? "",
                    scriptNumber = scriptData.ScriptNumber,
                    DatePrescribed = scriptData.DatePrescribed,
                    DateDispensed = scriptData.DateDispensed
                };
            }
            catch (Exception e)
            {
                Utility.LogFile(e.Message, "Threw to Catch in getOrderFromScript", "getOrderFromScript", e.LineNumber(), "corumAPI", false, false);
                return null;
            }
        }
    }
}
