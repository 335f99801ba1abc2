/*
 * Identifies a schedule with the staff ID and date string of its deactivation, plus an active
 * flag.
 */
namespace SpecialOrders_Calnetec.Models.Requests
{
    public class ScheduleDeactivate
    {
        public int scheduleID { get; set; }
        public string deactivatedDateString { get; set; }
        public int deactivatedBy { get; set; }
        public bool IsActive { get; set; }
    }
}
