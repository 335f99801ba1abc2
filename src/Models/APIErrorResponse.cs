/*
 * Holds one ApiResponseCodes value, the only data this error response type carries.
 */
using SpecialOrders_Calnetec.Models.Enums;

namespace SpecialOrders_Calnetec.Models
{
    public class APIErrorResponse
    {
        public ApiResponseCodes ApiErrorCode { get; set; }
    }
}
