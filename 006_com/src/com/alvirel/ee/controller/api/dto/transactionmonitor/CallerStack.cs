/*
 * Wraps an array of CallElement entries as a caller stack. ToString appends each one after " : "
 * to the base object string, so two elements A:m and B:n give "<base> : A:m : B:n".
 */
using System;
using System.Linq;
using System.Text;

using AlviRel.Utils.Wrappers; //J2CS_HELPER

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    public class CallerStack : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;

        private CallElement[]? callElements;

        public virtual CallElement[]? getCallElements()
        {
            return callElements;
        }

        public virtual void setCallElements(CallElement[]? callElements)
        {
            this.callElements = callElements;
        }

        public override string ToString()
        {
            var builder = new StringBuilder(100);
            // Requires setCallElements to have stored a non-null array first.
            foreach (var element in callElements!)
            {
                builder.Append(" : ").Append(element);
            }

            return base.ToString() + builder.ToString();
        }
    }
}
