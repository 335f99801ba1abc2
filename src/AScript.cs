/*
 * Holds one script record read from "a:"-prefixed JSON, linked to its customer through
 * ACustomerCode, with the dispensed and script dates read as DateTime values.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class AScript
{
    [JsonProperty("a:Code")]
    public int ACode { get; set; }
    [JsonProperty("a:CustomerCode")]
    public int ACustomerCode { get; set; }
    [JsonProperty("a:ScriptNumber")]
    public string AScriptNumber { get; set; }
    [JsonProperty("a:Description")]
    public string ADescription { get; set; }
    [JsonProperty("a:DispensedDate")]
    public DateTime ADispensedDate { get; set; }
    [JsonProperty("a:ScriptDate")]
    public DateTime AScriptDate { get; set; }
}
