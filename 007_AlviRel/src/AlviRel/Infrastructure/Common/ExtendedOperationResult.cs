using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace AlviRel.Infrastructure.Common
{
    /// <summary>
    /// This class abstracts the result of an operation.
    /// </summary>
    public class ExtendedOperationResult : OperationResult
    {
        /// <summary>
        /// Never null. Messages keep the order in which they were added.
        /// </summary>
        private readonly List<OperationResultMessage> messages;

        /// <summary>
        /// this constructor of an unsuccessful operation returns an ExtendedOperationResult object.
        /// </summary>
        /// <param name="error">The error message.</param>
        public ExtendedOperationResult(string error) : this(false, error) { }

        /// <summary>
        /// this constructor of a successful operation returns an ExtendedOperationResult instance.
        /// </summary>
        public ExtendedOperationResult() : this(true, string.Empty) { }

        /// <summary>
        /// this constructor takes a boolean indicaing success and a string with a message.
        /// </summary>
        protected ExtendedOperationResult(bool success, string message)
        {
            // The list has to exist before the message below is added.
            messages = new List<OperationResultMessage>();
            this.Success = success;
            // A failure always carries at least one Error message. Missing text is replaced by a
            // default resource text.
            if (!success && string.IsNullOrEmpty(message))
            {
                message = Properties.Resources.ExtendedOperationResult_ErrorMessageNotFoud;
            }
            // A successful result built without text starts with no messages.
            if (!string.IsNullOrEmpty(message))
            {
                // The first message takes its type from the outcome: Information on success, Error
                // on failure.
                var operationResultMessage = Success ? new OperationResultMessage(OperationResultMessageType.Information, message) : new OperationResultMessage(OperationResultMessageType.Error, message);
                this.messages.Add(operationResultMessage);
            }
        }

        /// <summary>
        /// returns a ReadOnlyCollection of messages in the current instance.
        /// </summary>
        public ReadOnlyCollection<OperationResultMessage> Messages
        {
            get
            {
                // Wraps the live list without copying. A collection held by a caller shows
                // messages added later, and each read creates a new wrapper.
                return this.messages.AsReadOnly();
            }
        }

        /// <summary>
        /// This method adds an information message to the List of messages.
        /// </summary>
        /// <param name="information">A string of information message to be added.</param>
        public void AddInformation(string information)
        {
            // Null or empty text is dropped silently, and Success is left unchanged.
            AddMessage(OperationResultMessageType.Information, information);
        }

        /// <summary>
        /// This method adds a warning message to the List of messages.
        /// </summary>
        /// <param name="warning">A string of warning message to be added.</param>
        public void AddWarning(string warning)
        {
            AddMessage(OperationResultMessageType.Warning, warning);
        }

        /// <summary>
        /// This method adds an error message to the LIist. It also sets the success property to false.
        /// </summary>
        /// <param name="error">A string of error message to be added.</param>
        public void AddError(string error)
        {
            // Success becomes false even when the error text is empty and no message is stored.
            SetSuccessToFalse();
            AddMessage(OperationResultMessageType.Error, error);
        }

        /// <summary>
        /// This method adds a positive acknowledgement message to the List of messages.
        /// </summary>
        /// <param name="positiveAcknowledgement">A string of positive acknowledgement message to be added.</param>
        public void AddPositiveAcknowledgement(string positiveAcknowledgement)
        {
            AddMessage(OperationResultMessageType.PositiveAcknowledgement, positiveAcknowledgement);
        }

        /// <summary>
        /// This method adds a OperationResult instance to the List of messages.
        /// If the instance in not successful, changes the Success property to false.
        /// </summary>
        /// <param name="operationResult">The OperationResult instance to be added.</param>
        public void AddResult(OperationResult operationResult)
        {
            // This overload is chosen by the static type of the argument. A null result is
            // ignored. The argument's whole ToString text is added as one Error message, whatever
            // its own message types were and even if it succeeded. For example, a successful
            // result with the information "Done" adds the error "Done".
            if (operationResult != null)
            {
                if (!operationResult.Success)
                {
                    this.SetSuccessToFalse();
                }
                var message = operationResult.ToString();
                // A SimpleOperationResult that succeeded returns null from ToString, so it adds no
                // message here.
                if (!string.IsNullOrEmpty(message))
                {
                    this.messages.Add(new OperationResultMessage(OperationResultMessageType.Error, message));
                }
            }
        }

        /// <summary>
        /// This method adds an ExtendedOperationResult instance to the List of messages.
        /// If the instance in not successful, changes the Success property to false.
        /// </summary>
        /// <param name="extendedOperationResult">The ExtendedOperationResult instance to be added.</param>
        public void AddResult(ExtendedOperationResult extendedOperationResult)
        {
            // The message objects are copied over with their original types, and the same
            // instances end up in both lists.
            if (extendedOperationResult != null)
            {
                if (!extendedOperationResult.Success)
                {
                    // As elsewhere in this class, Success only moves from true to false and is
                    // never set back to true.
                    this.Success = false;
                }
                foreach (var message in extendedOperationResult.Messages)
                {
                    this.messages.Add(message);
                }
            }
        }

        /// <summary>
        /// This method gets all the warnings in the list as a string list.
        /// </summary>
        public ReadOnlyCollection<string> Warnings
        {
            // Builds a new list on every read. Unlike Messages, it is a snapshot and does not
            // reflect later additions.
            get
            {
                return GetAllMessagesOfSpecifiedType(OperationResultMessageType.Warning);
            }
        }

        /// <summary>
        /// This method gets all the errors in the list as a string list.
        /// </summary>
        public ReadOnlyCollection<string> Errors
        {
            get
            {
                return GetAllMessagesOfSpecifiedType(OperationResultMessageType.Error);
            }
        }

        /// <summary>
        /// This method gets all the information in the list as a string list.
        /// </summary>
        public ReadOnlyCollection<string> Information
        {
            get
            {
                return GetAllMessagesOfSpecifiedType(OperationResultMessageType.Information);
            }
        }

        /// <summary>
        /// This method gets all the positive acknowledgements in the list as a string list.
        /// </summary>
        public ReadOnlyCollection<string> PositiveAcknowledgements
        {
            get
            {
                return GetAllMessagesOfSpecifiedType(OperationResultMessageType.PositiveAcknowledgement);
            }
        }

        /// <summary>
        /// This operator overrides the equality operator of the ExtendedOperationResult class.
        /// </summary>
        /// <param name="operationResult1">First one of the two objects to be checked for equality.</param>
        /// <param name="operationResult2">Second one of the two objects to be checked for equality.</param>
        /// <returns>boolean value - true if the classes' Success and messages property matches, false otherwise.</returns>
        public static bool operator ==(ExtendedOperationResult operationResult1, ExtendedOperationResult operationResult2)
        {
            // Two null references are equal, and a null and a non-null reference are unequal.
            if ((object)operationResult1 == null)
            {
                return (object)operationResult2 == null;
            }
            if ((object)operationResult2 == null)
            {
                return (object)operationResult1 == null;
            }
            return (operationResult1 != null && operationResult2 != null && operationResult1.Success == operationResult2.Success &&
                    ReferenceEquals(operationResult1.messages, operationResult2.messages));
        }

        /// <summary>
        /// This operator overrides the equality operator of the ExtendedOperationResult class.
        /// </summary>
        /// <param name="operationResult">An instance of ExtendedOperationResult to check the result.</param>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <returns>boolean value - true if the instance is successful, false otherwise.</returns>
        public static bool operator ==(ExtendedOperationResult operationResult, bool value)
        {
            // A null result equals neither true nor false. For example, a null result compared
            // with == false gives false, and compared with != true gives true.
            return (operationResult != null && operationResult.Success == value);
        }

        /// <summary>
        /// This operator overrides the equality operator of the ExtendedOperationResult class.
        /// </summary>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <param name="operationResult">An instance of ExtendedOperationResult to check the result.</param>
        /// <returns>boolean value - true if the instance is successful, false otherwise.</returns>
        public static bool operator ==(bool value, ExtendedOperationResult operationResult)
        {
            return (operationResult != null && operationResult.Success == value);
        }

        /// <summary>
        /// This operator overrides the not equals to operator of the ExtendedOperationResult class.
        /// </summary>
        /// <param name="operationResult1">First one of the two objects to be checked for not equals to.</param>
        /// <param name="operationResult2">Second one of the two objects to be checked for not equals to.</param>
        /// <returns>boolean value - false if the classes' Success and messages property matches, true otherwise.</returns>
        public static bool operator !=(ExtendedOperationResult operationResult1, ExtendedOperationResult operationResult2)
        {
            return !(operationResult1 == operationResult2);
        }

        /// <summary>
        /// This operator overrides the not equals to operator of the ExtendedOperationResult class.
        /// </summary>
        /// <param name="operationResult">An instance of ExtendedOperationResult to check the result.</param>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <returns>boolean value - false if the instance is successful, true otherwise.</returns>
        public static bool operator !=(ExtendedOperationResult operationResult, bool value)
        {
            return !(operationResult == value);
        }

        /// <summary>
        /// This operator overrides the not equals to operator of the ExtendedOperationResult class.
        /// </summary>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <param name="operationResult">An instance of ExtendedOperationResult to check the result.</param>
        /// <returns>boolean value - false if the instance is successful, true otherwise.</returns>
        public static bool operator !=(bool value, ExtendedOperationResult operationResult)
        {
            return !(operationResult == value);
        }

        /// <summary>
        /// This operator overrides the implicit to bool operator of the ExtendedOperationResult class.
        /// </summary>
        /// <param name="operationResult">object of ExtendedOperationResult to be converted to bool.</param>
        /// <returns>boolean value</returns>
        public static implicit operator bool(ExtendedOperationResult operationResult)
        {
            // Callers must not pass null, because this throws NullReferenceException. Use == true
            // for a check that tolerates null.
            return operationResult.Success;
        }

        /// <summary>
        /// This method returs a concatenated string of the messages in the current instance.
        /// </summary>
        /// <returns>string - concatenated string of all messages</returns>
        public override string ToString()
        {
            // Texts of all message types are joined in order with ", ". For example, "A" and "B"
            // give "A, B". No messages give an empty string.
            return GetMessagesAsAString(this.messages);
        }

        /// <summary>
        /// Gets the string of messages of specified type.
        /// </summary>
        /// <param name="specifiedMessages">The list of string messages.</param>
        /// <returns>The concatenated string of all messages of specified type.</returns>
        static string GetMessagesAsAString(IEnumerable<OperationResultMessage> specifiedMessages)
        {
            var messagesString = new StringBuilder();
            var isFirstMessage = true;
            foreach (var message in specifiedMessages)
            {
                if (isFirstMessage)
                {
                    isFirstMessage = false;
                }
                else
                {
                    // The separator goes only between messages, so there is no leading or trailing
                    // ", ".
                    messagesString.Append(", ");
                }
                messagesString.Append(message.Text);
            }
            return messagesString.ToString();
        }

        public override bool Equals(Object obj)
        {
            return this == (obj as ExtendedOperationResult);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// This method adds messages to message list. It takes the message type and the message as parameters.
        /// </summary>
        /// <param name="type">The type of the message. For example - Warning, Error, Information.</param>
        /// <param name="message">The message to be added.</param>
        private void AddMessage(OperationResultMessageType type, string message)
        {
            // OperationResultMessage throws on empty text. This check lets the Add methods ignore
            // empty input instead of throwing.
            if (!string.IsNullOrEmpty(message))
            {
                this.messages.Add(new OperationResultMessage(type, message));
            }
        }

        /// <summary>
        /// This method gets all the messages of a specified type and returns them as a string list.
        /// </summary>
        /// <param name="type">The type of message to be extracted. For example - Warning, Error, Information.</param>
        private ReadOnlyCollection<string> GetAllMessagesOfSpecifiedType(OperationResultMessageType type)
        {
            // The total message count is an upper bound for one type, so the list never needs to
            // grow.
            var typedMessages = new List<string>(this.messages.Count);
            foreach (var message in this.messages)
            {
                if (message.Type == type)
                {
                    typedMessages.Add(message.Text);
                }
            }
            return typedMessages.AsReadOnly();
        }

        /// <summary>
        /// This method sets the Success property of the ExtendedOperationResult object to false.
        /// </summary>
        void SetSuccessToFalse()
        {
            if (Success)
            {
                Success = false;
            }
        }
    }
}
