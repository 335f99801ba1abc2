using Newtonsoft.Json;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.FredClassic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Reads patients and scripts from the Fred Classic FoxPro tables through the Visual FoxPro
    /// OLE DB provider (installed from .\FredConnect\vfpoledb.exe). The server name in the
    /// dispense settings is the path of the Fred data folder. Rows come back as JSON so that the
    /// FoxPro dates arrive as "yyyy-MM-ddT00:00:00" text, as ScriptData expects.
    /// </summary>
    public static class fredClassicAPI
    {
        public static bool testFred()
        {
            string connectionString = "Provider=VFPOLEDB.1;Data Source=" + CalnetecMasterSettings.dispenseConnectionInfo.ServerName + ";";
            return Utility.openDispenseDatabase(new OleDbConnection(connectionString), connectionString);
        }

        public static List<Customer> searchPatientFredClassic(string firstName, string lastName)
        {
            const string SQL = "SELECT pgiven AS firstName, psurname AS lastName, paddress AS address, psuburb AS suburb, pphone AS phone FROM patient WHERE UPPER(psurname) LIKE ? AND UPPER(pgiven) LIKE ?";
            List<Customer> customers = query<Customer>(SQL, lastName.ToUpper() + "%", firstName.ToUpper() + "%");
            foreach (Customer customer in customers)
            {
                customer.firstName = customer.firstName.Trim().ToTitleCase();
                customer.lastName = customer.lastName.Trim().ToTitleCase();
                customer.address = customer.address.Trim().ToTitleCase();
                customer.suburb = customer.suburb.Trim().ToTitleCase();
                customer.phone = customer.phone?.Trim() ?? "";
            }

            return customers;
        }

        /// <summary>
        /// Returns null when the script is not found or the lookup fails.
        /// </summary>
        public static Script getOrderFromScript(string scriptNumber)
        {
            try
            {
                const string SQL = "SELECT s.scriptid AS ScriptID, s.patientid AS PersonID, p.psurname AS LastName, p.pgiven AS FirstName, p.pphone AS PhoneNumber, s.tradename, s.srxno, s.sdispdate, s.srxdate FROM script s INNER JOIN patient p ON p.patientid = s.patientid WHERE s.srxno = ?";
                ScriptData scriptData = query<ScriptData>(SQL, scriptNumber).FirstOrDefault();
                if (scriptData == null)
                {
                    return null;
                }

                return new Script
                {
                    scriptID = scriptData.ScriptID,
                    customerID = scriptData.PersonID,
                    firstName = scriptData.FirstName.Trim().ToTitleCase(),
                    lastName = scriptData.LastName.Trim().ToTitleCase(),
                    itemName = scriptData.tradename.Trim().ToTitleCase(),
                    phone = scriptData.PhoneNumber?.Trim() ?? "",
                    scriptNumber = scriptData.srxno.Trim(),
                    DatePrescribed = scriptData.DatePrescribed,
                    DateDispensed = scriptData.DateDispensed
                };
            }
            catch (Exception e)
            {
                Utility.LogFile(e.Message, "Threw to Catch in getOrderFromScript", "getOrderFromScript", e.LineNumber(), "fredClassicAPI", false, false);
                return null;
            }
        }

        /// <summary>
        /// Runs sql with its ? placeholders filled from values, in order.
        /// </summary>
        private static List<T> query<T>(string sql, params string[] values)
        {
            DataTable table = new DataTable();
            using (OleDbConnection connection = new OleDbConnection(CalnetecLocalSettings.dbConString))
            using (OleDbCommand command = new OleDbCommand(sql, connection))
            {
                foreach (string value in values)
                {
                    command.Parameters.AddWithValue("?", value);
                }

                new OleDbDataAdapter(command).Fill(table);
            }

            return JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(table));
        }
    }
}
