/*
 * Holds a named SMS text and, for scheduled templates, the days ahead, hour and minutes; the
 * minutes are held as a string.
 */
namespace SpecialOrders_Calnetec.Models
{
    public class SMSTemplate
    {
        public int SMSTemplateID { get; set; }
        public string SMSText { get; set; }
        public string SMSTemplateName { get; set; }
        public int? DaysAhead { get; set; }
        public int? SelectedHour { get; set; }
        public string SelectedMinutes { get; set; }
        public bool IsScheduled { get; set; }
    }
}
