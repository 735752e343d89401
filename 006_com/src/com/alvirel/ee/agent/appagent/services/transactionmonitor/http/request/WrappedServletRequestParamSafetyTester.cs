/*
 * Holds a wrapped request and reports whether its parameters have been parsed; the answer is
 * always yes.
 */
using AlviRel.Utils.Wrappers;
using System;
using System.Web;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request
{
    public class WrappedServletRequestParamSafetyTester
    {
        /// <summary>
        /// The request argument is not stored or read.
        /// </summary>
        public WrappedServletRequestParamSafetyTester(Object outerServletRequest)   {
        }
        /// <summary>
        /// Auto layout lets the runtime order the two string fields.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        internal struct ParameterPair {
            internal string name,value;
        }
        
        /// <summary>
        /// Returns true on every call, whatever request was passed in.
        /// </summary>
        public bool haveParametersBeenParsed() {
            return true;
        }         
    }
}
