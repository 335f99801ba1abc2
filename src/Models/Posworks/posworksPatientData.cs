/*
 * Holds one patient record.
 */
namespace SpecialOrders_Calnetec.Models.Posworks
{
    public class posworksPatientData
    {
        public string PatientID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Returns Mobile, or an empty string when Mobile is null or empty, and never null.
        /// phoneNumber is not used, unlike the fallback in zDispensePatientData.
        /// </summary>
        public string custPhone {
            get
            {
                if(!string.IsNullOrEmpty(Mobile))
                {
                    return Mobile;
                }
                else
                {
                    return "";
                }
            }
        }
        public string Address { get; set; }
        public string Suburb { get; set; }
        public string phoneNumber { get; set; }
        public string Mobile { get; set; }
    }
}
