/*
 * Search criteria for the contact log: a date string, the patient's last name and a page number.
 * contactLogIDSeach instead searches by a single ID string.
 */
namespace SpecialOrders_Calnetec.Models
{
    public class contactLogSearch
    {
        public string dateSearch { get; set; }
        /// <summary>
        /// Patient lastname
        /// </summary>
        public string lastName { get; set; }
        public int pageNumber { get; set; }
    }

	

	public class contactLogIDSeach 
	{
		public string searchID { get; set; }
	}
}
