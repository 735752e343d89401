/*
 * Tracks whether EUM attribute injection is on for ASP.NET and ASP.NET MVC. update reads a set of
 * enabled type names, and isEnabled and isEnabledFor report the stored flags.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.util.org.apache.log4j;
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.util.log4j;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config
{
    public class EUMAttributeInjectionConfig
    {
        public bool servlet;

        /// <summary>
        /// Values start at 1, so default(EUMATTRIBUTETYPE), which is 0, falls to the default branch
        /// of isEnabled and reports false.
        /// </summary>
        public enum EUMATTRIBUTETYPE
        {
            ASPDOTNET = 1, ASPDOTNETMVC = 2
        };
        private static readonly dd logger = dd.rr(LogContext.EUM + yi.l(null, 1289250048, '\u0092', 1));
        private bool aspDotNetEnabled, aspDotNetMvcEnabled;
        public static readonly string STRASPDOTNET = yi.l(null, 1289250058, '\u00E3', 7);
        public static readonly string STRASPDOTNETMVC = yi.l(null, 1289250077, '\u009F', 7);

        /// <summary>
        /// Returns whether typeName is in enabledTypes and logs only when that differs from
        /// current. current is a copy, so the caller must assign the result back.
        /// </summary>
        internal bool updateFlag(no<string> enabledTypes, bool current,System.String typeName) {
            bool previous = current;
            current = enabledTypes.Contains(typeName);
            if (previous!=current) {
               logger.info(ErrorConfiguration.j(1, 847562714, typeof(com.alvirel.deployer.api.JavaAgentConf), '\u000C') + typeName + br.s(8, 8, 0, 1011688435) + current);
            }
            return current;
        }
        /// <summary>
        /// Each flag is recomputed from the set alone: a type missing from enabledTypes is turned
        /// off, and its previous value only decides whether a change is logged.
        /// </summary>
        internal void update(no<string> enabledTypes)
        {
            // aspDotNetMvcEnabled is read by isEnabled for the MVC type only.
            aspDotNetEnabled = updateFlag(enabledTypes, aspDotNetEnabled, STRASPDOTNET);
            aspDotNetMvcEnabled = updateFlag(enabledTypes, aspDotNetMvcEnabled, STRASPDOTNETMVC);
        }
        internal bool isEnabled(EUMAttributeInjectionConfig.EUMATTRIBUTETYPE type)
        {
            switch(type) {
                case EUMATTRIBUTETYPE.ASPDOTNET:
                    return aspDotNetEnabled;                    
                case EUMATTRIBUTETYPE.ASPDOTNETMVC:
                    return aspDotNetMvcEnabled;
                // Any other cast integer value reports false.
                default:
                    return false;
            }
        }
        /// <summary>
        /// Only ASP_DOTNET maps to a flag. A null value, or any other entry type including MVC,
        /// returns false without reading aspDotNetMvcEnabled.
        /// </summary>
        internal bool isEnabledFor(TransactionEntryPointType? entryPointType)
        {
            switch (entryPointType) {
                case TransactionEntryPointType.ASP_DOTNET:
					
                    return aspDotNetEnabled;
            }
            return false;
        }
    }
}
