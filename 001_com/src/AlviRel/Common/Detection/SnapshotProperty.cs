using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace AlviRel.Common.Detection
{
    /// <summary>
    /// Enum members names match the display values defined in AlviRel Agent.NET Naming Coventions.It should be considered part of the contract with the controller.
    /// </summary>
    public enum SnapshotProperty
    {
        #region Database   
        /// <summary>
        /// Members are numbered by position, so inserting one in any region shifts the number of
        /// every later member.
        /// </summary>
        [EnumMember(Value = "Query Type")]
        DataBaseQueryType,
        [EnumMember(Value = "Expression")]
        DataBaseExpression,
        [EnumMember(Value = "Update")]
        Update,
        #endregion

        #region AzureServiceBus
        [EnumMember(Value = "Send Type")]
        AzureServiceBusSendType,
        [EnumMember(Value = "Messages Count")]
        AzureServiceBusMessagesCount,
        [EnumMember(Value = "Sequence Numbers")]
        AzureServiceBusSequenceNumbers,
        #endregion

        #region NServiceBus
        [EnumMember(Value = "Intent")]
        NServiceBusIntent,
        /// <summary>
        /// "Destination" matches a BackendIdentifyingProperty label, but the enums are separate
        /// types, so changing one label leaves the other unchanged.
        /// </summary>
        [EnumMember(Value = "Destination")]
        NServiceBusDestination,
        #endregion

        #region Message Queue
        [EnumMember(Value = "Message Collected")]
        MessageCollected,
        #endregion

        #region Activemq
        [EnumMember(Value = "Safe Reversed Entry")]
        SafeReversedEntry
        #endregion
    }
}
