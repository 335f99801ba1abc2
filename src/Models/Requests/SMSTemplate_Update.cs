/*
 * Matches SMSTemplate_Insert with the template ID added, so an update carries every template field
 * and not just the changed ones.
 */
namespace SpecialOrders_Calnetec.Models.Requests
{
    public class SMSTemplate_Update
    {
        public int SMSTemplateID { get; set; }
        public string? SMSText { get; set; }
        public string? SMSTemplateName { get; set; }
        public int? DaysAhead { get; set; }
        public int? SelectedHour { get; set; }
        public string? SelectedMinutes { get; set; }
        public bool IsScheduled { get; set; }
    }
}
