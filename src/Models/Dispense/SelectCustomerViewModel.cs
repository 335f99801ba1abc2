/*
 * Declares a class with no members, so it carries no data or behaviour.
 */
namespace SpecialOrders_Calnetec.Models.Dispense
{
    public class SelectCustomerViewModel
    {
    
    }
}
