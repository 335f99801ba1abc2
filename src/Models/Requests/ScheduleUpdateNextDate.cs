/*
 * Pairs a schedule ID with its new next date as a string.
 */
namespace SpecialOrders_Calnetec.Models.Requests
{
    public class ScheduleUpdateNextDate
    {
        public int scheduleID { get; set; }
        public string nextScheduleDateString { get; set; }

    }
}
