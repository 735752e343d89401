/*
 * Tallies the outcomes of a series of operations. Each AddError or AddSuccess call, and each
 * AddResult call with a non-null argument, increases exactly one of the two counters, and any
 * message text goes into a shared list tagged Error, Warning or Information. The counters and the
 * list are independent, so a call can be counted without storing any text. GetAllErrors,
 * GetAllWarnings and GetAllInformation read that list filtered by type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace AlviRel.Infrastructure.Common.Status
{
    public class CompletionTracker
    {
        private const int DefaultMessageListSize = 10;
        private readonly IList<OperationResultMessage> messages;

        public CompletionTracker()
        {
#pragma warning disable 618
            messages = new List<OperationResultMessage>(DefaultMessageListSize);
#pragma warning restore 618
            ErrorCounter = 0;
            SuccessCounter = 0;
        }

        public int SuccessCounter { get; private set; }

        public int ErrorCounter { get; private set; }

        /// <summary>
        /// The sum of both counters; for example, 3 successes and 2 errors give 5.
        /// </summary>
        public int TotalCouner
        {
            get
            {
                return SuccessCounter + ErrorCounter;
            }
        }

        /// <summary>
        /// The error is counted even when no text is given; null or empty text adds no message.
        /// </summary>
        public void AddError(string errorMessage = null)
        {
            ErrorCounter++;
            if (!string.IsNullOrEmpty(errorMessage))
            {
                messages.Add(new OperationResultMessage(OperationResultMessageType.Error, errorMessage));
            }
        }

        public void AddSuccess(string information = null)
        {
            SuccessCounter++;
            if (!string.IsNullOrEmpty(information))
            {
                messages.Add(new OperationResultMessage(OperationResultMessageType.Information, information));
            }
        }

        /// <summary>
        /// Counts once per result, according to its Success flag. Any non-empty ToString text is
        /// stored tagged Error on both branches. A null result changes nothing.
        /// </summary>
        public void AddResult(OperationResult operationResult)
        {
            if (operationResult != null)
            {
                if (operationResult.Success)
                {
                    SuccessCounter++;
                }
                else
                {
                    ErrorCounter++;
                }

                string message = operationResult.ToString();
                if (!string.IsNullOrEmpty(message))
                {
                    messages.Add(new OperationResultMessage(OperationResultMessageType.Error, message));
                }
            }
        }

        /// <summary>
        /// Counts once per result however many messages it carries, and copies those messages in
        /// order, each with its own type.
        /// </summary>
        public void AddResult(ExtendedOperationResult extendedOperationResult)
        {
            if (extendedOperationResult != null)
            {
                if (extendedOperationResult.Success)
                {
                    SuccessCounter++;
                }
                else
                {
                    ErrorCounter++;
                }

                foreach (OperationResultMessage operationResultMessage in extendedOperationResult.Messages)
                {
                    messages.Add(operationResultMessage);
                }
            }
        }

        public ReadOnlyCollection<string> GetAllErrors()
        {
            return GetAllMessagesForType(OperationResultMessageType.Error);
        }

        public ReadOnlyCollection<string> GetAllWarnings()
        {
            return GetAllMessagesForType(OperationResultMessageType.Warning);
        }

        public ReadOnlyCollection<string> GetAllInformation()
        {
            return GetAllMessagesForType(OperationResultMessageType.Information);
        }

        /// <summary>
        /// Builds a new list on every call, in insertion order, so the returned collection is a
        /// snapshot that later additions do not change.
        /// </summary>
        private ReadOnlyCollection<string> GetAllMessagesForType(OperationResultMessageType messageType)
        {
            List<string> typeMessages = new List<string>(messages.Count);
            foreach (OperationResultMessage operationResultMessage in messages)
            {
                if (operationResultMessage.Type == messageType)
                {
                    typeMessages.Add(operationResultMessage.Text);
                }
            }
            return typeMessages.AsReadOnly();
        }
    }
}
