/*
 * Reads patient and script details from the dispense system's SQL database and checks that the
 * database can be reached. getOrderFromScript looks up a script number through the local
 * connection string and builds a Script from the first matching row. Finding no row and hitting
 * any exception both return null, so callers cannot tell the two apart. testFredNXT builds a
 * connection string from the master settings' server name and passes it to
 * Utility.openDispenseDatabase.
 */
using System;
using System.Globalization;
using System.Linq;
using SpecialOrders_Calnetec.ViewModels.Common;
using System.Data.SqlClient;
using System.Windows;
using Dapper;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.FredPlus;
using DeviceId;
using PH.Dispense.FredNext;

namespace SpecialOrders_Calnetec
{
    public static class fredPlusAPI
    {
        public static Script getOrderFromScript(string scriptNumber)
        {
            Script script = new Script();

            try
            {
                // TextInfo.ToTitleCase follows the current culture and leaves words that are
                // entirely upper case unchanged, so a name stored as "SMITH" stays "SMITH".
                TextInfo myTI = System.Globalization.CultureInfo.CurrentCulture.TextInfo;
          

                FredNXTScriptData fredNXTsx = new FredNXTScriptData();


                using (SqlConnection connection = new SqlConnection(CalnetecLocalSettings.dbConString))
                {

                    var parameters = new { ScriptNumber = scriptNumber };

                    const string SQL = "SELECT [FirstName],[LastName],[MobilePhone],[Phone] ,sx.Description ,sx.ScriptNumber FROM [NXTDispense].[dbo].[Patient] px INNER JOIN [Script] sx on sx.PatientId = px.PatientId WHERE ScriptNumber = @ScriptNumber";

                    fredNXTsx = connection.Query<FredNXTScriptData>(SQL, parameters).FirstOrDefault();

                }

                if (fredNXTsx == null)
                {
                    return null;
                }

                // A null Description or name makes ToTitleCase throw, which lands in the catch
                // below and returns null.
                script.itemName = myTI.ToTitleCase(fredNXTsx.Description);
                script.firstName = myTI.ToTitleCase(fredNXTsx.FirstName);
                script.lastName = myTI.ToTitleCase(fredNXTsx.LastName);
                // Only the mobile number is copied into the script's phone.
                script.phone = fredNXTsx.MobilePhone;

                return script;
            }
            catch
            {

                Utility.LogFile("FREDLogging", "Threw to Catch in getOrderFromScript");
                return null;
            }
        }

        public static bool testFredNXT()
        {
            string connectionString;

            // The zTest registry flag picks a SQL login; otherwise Windows integrated security is
            // used, both against the NXTDispense catalog on the configured server.
            if (CalnetecLocalSettings.RegistryLevel.zTest)
            {
                connectionString = "Data Source=" + CalnetecMasterSettings.dispenseConnectionInfo.ServerName + ";Initial Catalog=NXTDispense;User ID=CylaNex;Password=YOUR_DB_PASSWORD;";
            }
            else
            {
                connectionString = "Data Source=" + CalnetecMasterSettings.dispenseConnectionInfo.ServerName + ";Initial Catalog=NXTDispense;Integrated Security=True;";
            }
            
            return Utility.openDispenseDatabase(new SqlConnection(connectionString), connectionString);
        }
    }

}
