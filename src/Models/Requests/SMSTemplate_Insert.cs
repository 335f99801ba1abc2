/*
 * Describes a new SMS template: text and name, optional days ahead and hour, minutes as a string,
 * and a scheduled flag.
 */
namespace SpecialOrders_Calnetec.Models.Requests
{
    public class SMSTemplate_Insert
    {
        public string? SMSText { get; set; }
        public string? SMSTemplateName { get; set; }
        public int? DaysAhead { get; set; }
        public int? SelectedHour { get; set; }
        public string? SelectedMinutes { get; set; }
        public bool IsScheduled { get; set; }
    }
}
