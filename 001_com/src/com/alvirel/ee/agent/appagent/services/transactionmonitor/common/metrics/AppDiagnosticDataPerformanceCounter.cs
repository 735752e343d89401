/*
 * Identifies one application diagnostic data metric by counter type, a diagnostic data type name
 * and a numeric ID, and builds its metric path under a BTM root from those parts. Equality and
 * hashing combine the base class's counter type with both fields. ApplicationMetricReporter builds
 * a new counter on each call, and counters built from the same three values compare equal.
 */
using com.alvirel.ee.metrics.boot;
using System;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	
	public class AppDiagnosticDataPerformanceCounter : ApplicationPerformanceCounter
	{
        private string diagnosticDataType;
        private long diagnosticDataID;

        public AppDiagnosticDataPerformanceCounter(BTPerformanceCounterType? type, string diagnosticDataType, long diagnosticDataID):base(type)
        {

            this.diagnosticDataType = diagnosticDataType;
            this.diagnosticDataID = diagnosticDataID;
        }

        /// <summary>
        /// Replaces the base "Application Summary" path with "Application Diagnostic Data" followed
        /// by a link named by the type name that carries the ID as text, such as "Memory" with
        /// "42".
        /// </summary>
        protected internal override CategoryNav generateMetricRoot()
        {
            CategoryNav root = new CategoryNav("BTM");
            root.addMetricLink("Application Diagnostic Data");
            root.addMetricLink(this.diagnosticDataType, Convert.ToString(this.diagnosticDataID));
            return root;
        }

        public override bool Equals(object o)
        {
            if (this == o)
            {
                return true;
            }
            if (o == null || this.GetType() != o.GetType())
            {
                return false;
            }
            // The base check compares only the counter type.
            if (!base.Equals(o))
            {
                return false;
            }

            AppDiagnosticDataPerformanceCounter that = (AppDiagnosticDataPerformanceCounter)o;

            if (this.diagnosticDataID != that.diagnosticDataID)
            {
                return false;
            }
            // Two null type names count as equal, and a null name never equals a non-null one.
            if (this.diagnosticDataType != null ? !this.diagnosticDataType.Equals(that.diagnosticDataType) : that.diagnosticDataType != null)
            {
                return false;
            }

            return true;
        }
        public override int GetHashCode()
        {
            int result = base.GetHashCode();
            result = 31 * result + (this.diagnosticDataType != null ? this.diagnosticDataType.GetHashCode() : 0);
            // Folds the 64-bit ID into an int by XORing its high half into its low half. For ID
            // 0x100000005, the shift gives 1, the XOR gives 0x100000004, and the cast keeps 4.
            result = 31 * result + (int)(this.diagnosticDataID ^ (this.diagnosticDataID >> 32));
            return result;
        }
    }
}
