using System;
using System.Runtime.Serialization;

namespace AlviRel.Common.Detection
{
    /// <summary>
    /// Property names used for Backend Identification.
    /// Enum member names match the display values defined in AlviRel Agent.NET Backend Detection SRS Document.
    /// It should be considered part of the contract with the controller.
    /// </summary>    
    public enum BackendIdentifyingProperty
    {
        [EnumMember(Value = "Host")]
        Host,
        [EnumMember(Value = "Port")]
        Port,
        [EnumMember(Value = "Database")]
        Database,
        [EnumMember(Value = "Url")]
        Url,
        /// <summary>
        /// Labels may hold spaces, as "Query String" does here.
        /// </summary>
        [EnumMember(Value = "Query String")]
        QueryString,
        [EnumMember(Value = "Address")]
        Address,
        [EnumMember(Value = "Path")]
        Path,
        [EnumMember(Value = "Destination")]
        Destination,
        /// <summary>
        /// Serializers honouring EnumMember write Value, so this member appears as "Transport".
        /// Editing that string changes the contract; renaming the member does not.
        /// </summary>
        [EnumMember(Value = "Transport")]
        NServiceBusTransport,
        [EnumMember(Value = "Base Path")]
        NServiceBusLearningTransportBasePath,
        [EnumMember(Value = "Vendor")]
        Vendor,
        [EnumMember(Value = "Topic Name")]
        TopicName
    }
}
