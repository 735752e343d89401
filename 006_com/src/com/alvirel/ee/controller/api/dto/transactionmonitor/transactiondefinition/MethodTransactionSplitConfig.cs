using AlviRel.Utils.Wrappers;
using System;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    /// <summary>
    /// Describes where a business transaction is split: the class and method, whether the return
    /// value is used, the argument count and index, and a chain of getters to apply to the value.
    /// It defines no equality, hash or copy.
    /// </summary>
    public class MethodTransactionSplitConfig : RalbevelSerializable, Serializable
    {
        private const long serialVersionUID = 1L;

        private string className;
        private string methodName;
        private bool returnType;
        private int argumentLength;
        private int argumentIndex;
        private string[] recursiveGetter;

        /// <returns>the className for split. A class method data gathering point will trigger a split of the business
        ///          transaction.</returns>
        public virtual string getClassName()
        {
            return className;
        }

        /// <param name="className"> the className to set </param>
        public virtual void setClassName(string className)
        {
            this.className = className;
        }

        /// <returns>the methodName The method name for split. A class method name data gathering point will trigger a split of
        ///          the business transaction.</returns>
        public virtual string getMethodName()
        {
            return methodName;
        }

        /// <param name="methodName"> the methodName to set </param>
        public virtual void setMethodName(string methodName)
        {
            this.methodName = methodName;
        }

        /// <returns>the returnType The return type for split. A class method name data gathering point will trigger a split of
        ///          the business transaction.</returns>
        public virtual bool isReturnType()
        {
            return returnType;
        }

        /// <param name="returnType"> the returnType to set </param>
        public virtual void setReturnType(bool returnType)
        {
            this.returnType = returnType;
        }

        /// <returns>the argumentLength The number of arguments for split. A class method name data gathering point will trigger
        ///          a split of the business transaction.</returns>
        public virtual int getArgumentLength()
        {
            return argumentLength;
        }

        /// <param name="argumentLength"> the argumentLength to set </param>
        public virtual void setArgumentLength(int argumentLength)
        {
            this.argumentLength = argumentLength;
        }

        /// <returns>the argumentIndex The argument index for split. The value of the argument at this index will be used in the
        ///          business transaction split operation.</returns>
        public virtual int getArgumentIndex()
        {
            return argumentIndex;
        }

        /// <param name="argumentIndex"> the argumentIndex to set </param>
        public virtual void setArgumentIndex(int argumentIndex)
        {
            this.argumentIndex = argumentIndex;
        }

        /// <returns>the recursiveGetter A list of methods to call in succession on the argument retrieved.</returns>
        public virtual string[] getRecursiveGetter()
        {
            return recursiveGetter;
        }

        /// <param name="recursiveGetter"> the recursiveGetter to set </param>
        public virtual void setRecursiveGetter(string[] recursiveGetter)
        {
            this.recursiveGetter = recursiveGetter;
        }

        public override string ToString()
        {
            return "Generic Method Split Config Class Name[" + className + "] method name [" + methodName + "]";
        }
    }
}
