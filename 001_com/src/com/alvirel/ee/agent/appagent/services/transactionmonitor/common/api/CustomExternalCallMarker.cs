/*
 * Carries one custom external call from begin to end. It holds the identifying properties, display
 * name and synchronous flag given by the caller, plus an opaque state object and a transaction
 * header filled in afterwards through setters. The exit point type is resolved once in the
 * constructor and cannot change later, while the state and header stay null until set.
 * CustomExternalCallDelegate creates a marker for each begin, stores the interceptor's result as
 * its state and returns its header.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.stringop;
using System;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.api
{
    /// <summary>
    /// Holds the state of one custom exit call. The exit type falls back to CUSTOM or
    /// CUSTOM_ASYNC, chosen by the synchronous flag, when no type name is given or when the name
    /// cannot be parsed.
    /// </summary>
    public class CustomExternalCallMarker
    {
        private ADMap<string, string> identifyingProps;
        private string invokedServiceDisplayName;
        private bool synchronous;
        private object state;
        private string transactionHeader;
        /// <summary>
        /// Readonly, so the choice made in the constructor holds for the marker's lifetime.
        /// </summary>
        private readonly TransactionExitPointType? exitPointType;

        /// <summary>
        /// Passes a null exit type, so the type is CUSTOM when synchronous is true and CUSTOM_ASYNC
        /// otherwise.
        /// </summary>
        public CustomExternalCallMarker(ADMap<string, string> identifyingProps, string invokedServiceDisplayName, bool synchronous)
            : this(identifyingProps, invokedServiceDisplayName, null, synchronous)
        {
        }

        public CustomExternalCallMarker(ADMap<string, string> identifyingProps, string invokedServiceDisplayName, string exitType, bool synchronous)
        {
            this.identifyingProps = identifyingProps;
            this.invokedServiceDisplayName = invokedServiceDisplayName;
            this.synchronous = synchronous;
            try
            {
                if (StringOperations.isEmpty(exitType))
                {
                    exitPointType = synchronous ? TransactionExitPointType.CUSTOM : TransactionExitPointType.CUSTOM_ASYNC;
                }
                else
                {
                    // Any exception from this lookup is caught below and replaced by the same
                    // synchronous-based fallback used for an empty name.
                    exitPointType = EnumHelper.getEnum<TransactionExitPointType>(typeof(TransactionExitPointType), exitType);
                }
            }
            catch (Exception)
            {
                exitPointType = synchronous ? TransactionExitPointType.CUSTOM : TransactionExitPointType.CUSTOM_ASYNC;
            }
        }

        public virtual ADMap<string, string> getIdentifyingProps()
        {
            return identifyingProps;
        }

        public virtual string getInvokedServiceDisplayName()
        {
            return invokedServiceDisplayName;
        }

        public virtual bool isSynchronous()
        {
            return synchronous;
        }

        /// <summary>
        /// Holds whatever the exit interceptor's begin returned; this class never reads it.
        /// </summary>
        public virtual void setTransactionState(object state)
        {
            this.state = state;
        }

        public virtual object getTransactionState()
        {
            return state;
        }

        public virtual void setTransactionHeader(string transactionHeader)
        {
            this.transactionHeader = transactionHeader;
        }

        public virtual string getTransactionHeader()
        {
            return transactionHeader;
        }

        public virtual TransactionExitPointType? getExitPointType()
        {
            return exitPointType;
        }

        public override string ToString()
        {
            // Lists only the display name, synchronous flag and exit type, leaving out the
            // identifying properties, state and header.
            StringBuilder sb = new StringBuilder("CustomExternalCallMarker");
            sb.Append(", displayName ='").Append(invokedServiceDisplayName).Append('\'');
            sb.Append(", synchronous ='").Append(synchronous).Append('\'');
            sb.Append(", exitType ='").Append(exitPointType).Append('\'');
            sb.Append(']');
            return sb.ToString();
        }
    }
}
