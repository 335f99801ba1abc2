/*
 * Carries only the ID of the SMS template to delete.
 */
namespace SpecialOrders_Calnetec.Models.Requests
{
    public class SMSTemplate_Delete
    {
        public int SMSTemplateID { get; set; }
    }
}
