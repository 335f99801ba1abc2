/*
 * Carries only the ID of the SMS schedule to deactivate.
 */
namespace SpecialOrders_Calnetec.Models.Requests
{
    public class SMSSchedule_Deactivate
    {
        public int SMSScheduleID { get; set; }
    }
}
