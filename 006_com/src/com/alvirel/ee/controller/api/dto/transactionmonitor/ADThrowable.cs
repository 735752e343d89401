/*
 * Carries an exception's class name and an optional array of ADStackTraceElement frames, set
 * through a constructor or setters, with a string form for logging. No copy is made: the setter
 * stores, and the getter returns, the same array reference the caller holds.
 */
using System;
using System.Linq;
using System.Text;

using com.alvirel.ee.util.collections;
using AlviRel.Utils.Wrappers; //J2CS_HELPER

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    public class ADThrowable : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;

        // This can be an array of just integers, similar to how currently we send method table, but we can debate this later..
        private string className;
        private ADStackTraceElement[]? adStackTraceElements;

        public ADThrowable()
        {
            
        }
        
        /// <summary>
        /// Sets only the class name; the frame array stays null until setAdStackTraceElements is
        /// called.
        /// </summary>
        public ADThrowable(string className)
        {
            setClassName(className);
        }

        public virtual string getClassName()
        {
            return className;
        }

        public virtual void setClassName(string className)
        {
            this.className = className;
        }

        public virtual ADStackTraceElement[]? getAdStackTraceElements()
        {
            return adStackTraceElements;
        }

        public virtual void setAdStackTraceElements(ADStackTraceElement[]? adStackTraceElements)
        {
            this.adStackTraceElements = adStackTraceElements;
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append("ADThrowable");
            builder.Append("[className=").Append(className);
            // Formatting of the frame array is delegated to CollectionHelper.arrayToString.
            builder.Append(", adStackTraceElements='").Append(CollectionHelper.arrayToString(this.adStackTraceElements));
            builder.Append(']');
            return builder.ToString();
        }
    }
}
