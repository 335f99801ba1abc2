/*
 * Holds the customers listed under "a:Customer", and defines genericCodeList, which carries only
 * an integer ACode.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class GetCustomersResult
{
    [JsonProperty("a:Customer")]
    public List<ACustomer> ACustomer { get; set; }
}

public class genericCodeList
{
    public int ACode { get; set; }
}
