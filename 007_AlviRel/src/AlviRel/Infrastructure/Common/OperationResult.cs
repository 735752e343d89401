namespace AlviRel.Infrastructure.Common
{
    /// <summary>
    /// This class abstracts the result of an operation. It is an abstract class.
    /// </summary>
    public abstract class OperationResult
    {
        /// <summary>
        /// The Success bool property of the OperationResult object.
        /// </summary>
        public bool Success { get; protected set; }

        /// <summary>
        /// This operator overrides the equality operator of the OperationResult class.
        /// </summary>
        /// <param name="operationResult1">First one of the two objects to be checked for equality.</param>
        /// <param name="operationResult2">Second one of the two objects to be checked for equality.</param>
        /// <returns>boolean value - true if the classes Success property matches, false otherwise.</returns>
        public static bool operator == (OperationResult operationResult1, OperationResult operationResult2)
        {
            // Operators are static and chosen by the compile-time type. Two values typed as a
            // derived class use that class's operators instead. Two null references are equal, and
            // one null reference is unequal.
            if ((object)operationResult1 == null)
            {
                return (object)operationResult2 == null;
            }
            if ((object)operationResult2 == null)
            {
                return (object)operationResult1 == null;
            }
            // Only Success is compared, so two failures with different messages are equal here.
            return (operationResult1 != null && operationResult2 != null && operationResult1.Success == operationResult2.Success);
        }

        /// <summary>
        /// This operator overrides the equality operator of the OperationResult class.
        /// </summary>
        /// <param name="operationResult">An instance of OperationResult to check the result.</param>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <returns>boolean value - true if the instance is successful, false otherwise.</returns>
        public static bool operator == (OperationResult operationResult, bool value)
        {
            // A null result equals neither true nor false, so the != overloads return true for
            // null.
            return (operationResult!= null && operationResult.Success == value);
        }

        /// <summary>
        /// This operator overrides the equality operator of the OperationResult class.
        /// </summary>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <param name="operationResult">An instance of OperationResult to check the result.</param>
        /// <returns>boolean value - true if the instance is successful, false otherwise.</returns>
        public static bool operator == (bool value, OperationResult operationResult)
        {
            return (operationResult != null && operationResult.Success == value);
        }

        /// <summary>
        /// This operator overrides the not equals to operator of the OperationResult class.
        /// </summary>
        /// <param name="operationResult1">First one of the two objects to be checked for not equals to.</param>
        /// <param name="operationResult2">Second one of the two objects to be checked for not equals to.</param>
        /// <returns>boolean value - false if the classes Success property matches, true otherwise.</returns>
        public static bool operator != (OperationResult operationResult1, OperationResult operationResult2)
        {
            return !(operationResult1 == operationResult2);
        }

        /// <summary>
        /// This operator overrides the not equals to operator of the OperationResult class.
        /// </summary>
        /// <param name="operationResult">An instance of OperationResult to check the result.</param>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <returns>boolean value - false if the instance is successful, true otherwise.</returns>
        public static bool operator != (OperationResult operationResult, bool value)
        {
            return !(operationResult == value);
        }

        /// <summary>
        /// This operator overrides the not equals to operator of the OperationResult class.
        /// </summary>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <param name="operationResult">An instance of OperationResult to check the result.</param>
        /// <returns>boolean value - false if the instance is successful, true otherwise.</returns>
        public static bool operator != (bool value, OperationResult operationResult)
        {
            return !(operationResult == value);
        }

        /// <summary>
        /// This operator overrides the implicit to bool operator of the OperationResult class.
        /// </summary>
        /// <param name="operationResult">object of OperationResult to be converted to bool.</param>
        /// <returns>boolean value</returns>
        public static implicit operator bool(OperationResult operationResult)
        {
            // Throws NullReferenceException for null. Compare with == true when the value may be
            // null.
            return operationResult.Success;
        }

        public override bool Equals(object obj)
        {
            return this == (obj as OperationResult);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
