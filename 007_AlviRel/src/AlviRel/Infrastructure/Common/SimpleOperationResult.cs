using System;

namespace AlviRel.Infrastructure.Common
{
    /// <summary>
    /// This class abstracts the result of an operation.
    /// </summary>
    public class SimpleOperationResult : OperationResult
    {
        /// <summary>
        /// this constructor of an unsuccessful operation returns a SimpleOperationResult object.
        /// </summary>
        /// <param name="error">The error message.</param>
        public SimpleOperationResult(string error) : this(false, error)
        {
            // A failure must carry text, and empty text throws ArgumentException. This differs
            // from ExtendedOperationResult, which substitutes a default text. The check runs after
            // the chained constructor has already set the fields.
            if (string.IsNullOrEmpty(error))
            {
                throw new ArgumentException(AlviRel.Properties.Resources.OperationResult_MessageNotFound);

            }
        }
        
        /// <summary>
        /// this constructor of a successful operation returns a SimpleOperationResult instance.
        /// </summary>
        public SimpleOperationResult() : this(true, string.Empty) { }


        private SimpleOperationResult(bool success, string message)
        {
            this.Success = success;
            // Error is stored only for failures. A successful result keeps Error null.
            if (!(string.IsNullOrEmpty(message)) && !Success)
            {
                this.Error = message;
            }
        }

        public string Error { get; private set; }

        /// <summary>
        /// This operator overrides the equality operator of the SimpleOperationResult class.
        /// </summary>
        /// <param name="operationResult1">First one of the two objects to be checked for equality.</param>
        /// <param name="operationResult2">Second one of the two objects to be checked for equality.</param>
        /// <returns>boolean value - true if the classes' Success and error property matches, false otherwise.</returns>
        public static bool operator == (SimpleOperationResult operationResult1, SimpleOperationResult operationResult2)
        {
            if ((object)operationResult1 == null)
            {
                return (object)operationResult2 == null;
            }
            if ((object)operationResult2 == null)
            {
                return (object)operationResult1 == null;
            }
            // Success and Error are compared with ordinal string equality. For example, two
            // failures with the error "x" are equal, and two successes are equal because both
            // errors are null.
            return (operationResult1 != null && operationResult2 != null && operationResult1.Success == operationResult2.Success && operationResult1.Error == operationResult2.Error);
        }

        /// <summary>
        /// This operator overrides the equality operator of the SimpleOperationResult class.
        /// </summary>
        /// <param name="operationResult">An instance of SimpleOperationResult to check the result.</param>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <returns>boolean value - true if the instance is successful, false otherwise.</returns>
        public static bool operator ==(SimpleOperationResult operationResult, bool value)
        {
            // A null result equals neither true nor false.
            return (operationResult != null && operationResult.Success == value);
        }

        /// <summary>
        /// This operator overrides the equality operator of the SimpleOperationResult class.
        /// </summary>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <param name="operationResult">An instance of SimpleOperationResult to check the result.</param>
        /// <returns>boolean value - true if the instance is successful, false otherwise.</returns>
        public static bool operator ==(bool value, SimpleOperationResult operationResult)
        {
            return (operationResult != null && operationResult.Success == value);
        }

        /// <summary>
        /// This operator overrides the not equals to operator of the SimpleOperationResult class.
        /// </summary>
        /// <param name="operationResult1">First one of the two objects to be checked for not equals to.</param>
        /// <param name="operationResult2">Second one of the two objects to be checked for not equals to.</param>
        /// <returns>boolean value - false if the classes' Success and error property matches, true otherwise.</returns>
        public static bool operator != (SimpleOperationResult operationResult1, SimpleOperationResult operationResult2)
        {
            return !(operationResult1 == operationResult2);
        }

        /// <summary>
        /// This operator overrides the not equals to operator of the SimpleOperationResult class.
        /// </summary>
        /// <param name="operationResult">An instance of SimpleOperationResult to check the result.</param>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <returns>boolean value - false if the instance is successful, true otherwise.</returns>
        public static bool operator != (SimpleOperationResult operationResult, bool value)
        {
            return !(operationResult == value);
        }

        /// <summary>
        /// This operator overrides the not equals to operator of the SimpleOperationResult class.
        /// </summary>
        /// <param name="value">Whether the instance is successful or not.</param>
        /// <param name="operationResult">An instance of SimpleOperationResult to check the result.</param>
        /// <returns>boolean value - false if the instance is successful, true otherwise.</returns>
        public static bool operator != (bool value, SimpleOperationResult operationResult)
        {
            return !(operationResult == value);
        }

        /// <summary>
        /// This operator overrides the implicit to bool operator of the SimpleOperationResult class.
        /// </summary>
        /// <param name="operationResult">object of SimpleOperationResult to be converted to bool.</param>
        /// <returns>boolean value</returns>
        public static implicit operator bool(SimpleOperationResult operationResult)
        {
            // Throws NullReferenceException for null.
            return operationResult.Success;
        }

        /// <summary>
        /// This method returns the error message.
        /// </summary>
        /// <returns>string - the error message.</returns>
        public override string ToString()
        {
            // Returns null for a successful result.
            return Error;
        }

        public override bool Equals(Object obj)
        {
            return this == (obj as SimpleOperationResult);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
