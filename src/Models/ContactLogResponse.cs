/*
 * Carries one page of contact log entries and the total page count.
 */
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models
{
    public class ContactLogResponse
    {
		public List<contactLogData> contactLogList { get; set; }
		public int totalPages { get; set; } = 0;
	}
}
