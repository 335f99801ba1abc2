/*
 * Plain holder for a customer's name, address, suburb and phone, with no validation or formatting.
 */
using Dapper;

namespace SpecialOrders_Calnetec
{
    public class Customer
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string address { get; set; }
        public string suburb { get; set; }
        public string phone { get; set; }

    }

    


}
