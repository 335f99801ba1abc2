/*
 * Mirrors a SOAP reply after conversion to JSON, with one class per element level. JsonProperty
 * keeps the namespace-prefixed element names such as s:Envelope and a:Code. SBody has a slot for
 * each of four possible responses, and slots not present in a given reply stay null. The caller
 * reads the slot that matches the request it sent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models.Minfos
{
    public class MinfosResponse
    {
        [JsonProperty("s:Envelope")]
        public SEnvelope SEnvelope { get; set; }
    }

    public class SEnvelope
    {
        [JsonProperty("s:Body")]
        public SBody SBody { get; set; }
    }

    public class SBody
    {
        [JsonProperty("GetCustomersResponse")]
        public GetCustomersResponse GetCustomersResponse { get; set; }

        [JsonProperty("SearchForScriptsByDispenseDateResponse")]
        public SearchForScriptsByDispenseDateResponse SearchForScriptsByDispenseDateResponse { get; set; }

        [JsonProperty("GetScriptsResponse")]
        public GetScriptsResponse GetScriptsResponse { get; set; }

        [JsonProperty("SearchForCustomersByNameResponse")]
        public SearchForCustomersByNameResponse SearchForCustomersByNameResponse { get; set; }
    }

    public class GetScriptsResponse
    {
        [JsonProperty("GetScriptsResult")]
        public GetScriptsResult GetScriptsResult { get; set; }
    }

    public class GetScriptsResult
    {
        [JsonProperty("a:Script")]
        public List<AScript> AScript { get; set; }
    }

    public class SearchForScriptsByDispenseDateResponse
    {
        [JsonProperty("SearchForScriptsByDispenseDateResult")]
        public SearchForScriptsByDispenseDateResult SearchForScriptsByDispenseDateResult { get; set; }
    }

    public class SearchForScriptsByDispenseDateResult
    {
        [JsonProperty("a:ScriptIdentifier")]
        public List<AScriptIdentifier> AScriptIdentifier { get; set; }
    }


    public class AScriptIdentifier
    {
        /// <summary>
        /// Read as long, so a non-numeric code makes deserialisation fail instead of being kept as
        /// text.
        /// </summary>
        [JsonProperty("a:Code")]
        public long ACode { get; set; }
    }

    public class SearchForCustomersByNameResponse
    {
        [JsonProperty("SearchForCustomersByNameResult")]
        public SearchForCustomersByNameResult SearchForCustomersByNameResult { get; set; }
    }

    public class SearchForCustomersByNameResult
    {
        [JsonProperty("a:CustomerIdentifier")]
        public List<ACustomerIdentifier> ACustomerIdentifier { get; set; }
    }

    public class ACustomerIdentifier
    {
        [JsonProperty("a:Code")]
        public long ACode { get; set; }

        /// <summary>
        /// Also read as long. Like ACode, it must be a whole number that fits in 64 bits.
        /// </summary>
        [JsonProperty("a:Tag")]
        public long ATag { get; set; }
    }


}
