/*
 * Holds two on/off flags for EUM attribute injection, one for ASP.NET and one for ASP.NET MVC. The
 * flags are set from a set of enabled names and read either by enum type or by entry point type
 * string.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config
{
    public class EUMAttributeInjectionConfig
    {
        private static readonly LazyLogger Log =
				new LazyLogger("com.alvirel.eum.EUMConfig");

        public enum EUMATTRIBUTETYPE
        {
            ASPDOTNET = 1,
            ASPDOTNETMVC = 2,
        }

        private bool aspdotnet;
        private bool aspdotnetmvc;

        public const string STRASPDOTNET = "ASPNET";
        public const string STRASPDOTNETMVC = "ASPNETMVC";

        /// <summary>
        /// Returns whether the attribute name is in the set, and logs only when that differs from
        /// the current value. curValue is a copy, so the caller has to store the result.
        /// </summary>
        internal bool InternalParse(ADHashSet<string> localSet, bool curValue, string attribute)
        {
            bool old = curValue;
            curValue = localSet.Contains(attribute);
            if (old != curValue)
            {
                Log.Info($"Attribute injection for {attribute} {curValue}");
            }
            return curValue;
        }

        internal void parse(ADHashSet<string> localSet)
        {
            // For the set {"ASPNET"} with both flags off, aspdotnet turns on and is logged, while
            // aspdotnetmvc stays off and logs nothing.
            aspdotnet = InternalParse(localSet, aspdotnet, STRASPDOTNET);
            aspdotnetmvc = InternalParse(localSet, aspdotnetmvc, STRASPDOTNETMVC);
        }

        internal bool isEUMEnabled(EUMATTRIBUTETYPE eumtype)
        {
            // The ASP.NET type reads the aspdotnet flag and the MVC type reads the aspdotnetmvc
            // flag.
            if (EUMATTRIBUTETYPE.ASPDOTNET.Equals(eumtype)
                    || EUMATTRIBUTETYPE.ASPDOTNETMVC.Equals(eumtype))
            {
                return EUMATTRIBUTETYPE.ASPDOTNET.Equals(eumtype) ? aspdotnet : aspdotnetmvc;
            }
            return false;
        }

        /// <summary>
        /// Only the ASP.NET entry point type maps to a flag. The MVC flag is not consulted here,
        /// and every other type gives false.
        /// </summary>
        internal bool isEnabledForServlet(String entryPointType)
        {
            String curEntryPointType = entryPointType;
            if (TransactionEntryPointTypeString.ASP_DOTNET.Equals(curEntryPointType))
            {
                return aspdotnet;
            }
            return false;
        }
    }
}
