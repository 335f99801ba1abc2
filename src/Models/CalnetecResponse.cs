using SpecialOrders_Calnetec.Models.Enums;
using System;

namespace SpecialOrders_Calnetec.Models
{
    public class CalnetecResponse
    {
		
		


		/// <summary>
		/// Common response wrapper.
		/// </summary>
		public ResponseStatusEnum status { get; set; }

		/// <summary>
		/// Bool If the token is new.
		/// </summary>
		public bool newToken { get; set; }
		/// <summary>
		/// String Token required for server calls.
		/// </summary>
		public string token { get; set; }
		/// <summary>
		/// String message that will be presented to user if its not null. Usally if something goes wrong in the Calnetec2 app.
		/// </summary>
		public string message { get; set; }
		public object data { get; set; }
		/// <summary>
		/// Throws when data is null.
		/// </summary>
		public string Data { get { return data.ToString(); } }
        /// <summary>
        /// Int ID of the newly added item.
        /// </summary>
        public int? NewID { get; set; }

	
	}
}
