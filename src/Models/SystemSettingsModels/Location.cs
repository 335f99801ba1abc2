/*
 * Describes a location with an ID, name, sort order number and active flag.
 */
namespace SpecialOrders_Calnetec.Models.SystemSettingsModels
{
    public class Location
    {
        public int locationID { get; set; }
        public string locationName { get; set; }
        public int locationOrder { get; set; }
        public bool active { get; set; }
    }
}
