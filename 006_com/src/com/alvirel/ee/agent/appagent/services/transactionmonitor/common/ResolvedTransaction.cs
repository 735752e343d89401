/*
 * Holds a list of matching CustomMatchPointDefinition objects, one chosen definition and a list of
 * matching names. The definition list and the chosen definition live in a holder object created
 * with each instance, so the setters work whichever constructor ran. The names are set separately
 * through setMatchingNames. ToString joins both parts into one formatted line.
 */
using System;
using System.Text;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class ResolvedTransaction
	{
		private no <string> matchingNames;
		
		private AlviRel.Agent.ManagedAPI.cf.x matchData = new AlviRel.Agent.ManagedAPI.cf.x();
		
		/// <summary>
		/// Leaves the definition list null, so getMatchingTransactions returns null and ToString
		/// takes its fallback branch.
		/// </summary>
		public ResolvedTransaction()
		{
		}
		
		public ResolvedTransaction(no <CustomMatchPointDefinition> matchingTransactions)
		{
			this.matchData.v = matchingTransactions;
		}
		
		public virtual no <CustomMatchPointDefinition> getMatchingTransactions()
		{
			return this.matchData.v;
		}
		
		public virtual no <string> getMatchingNames()
		{
			return this.matchingNames;
		}
		
		public virtual void  setMatchingNames(no <string> matchingNames)
		{
			this.matchingNames = matchingNames;
		}
		
		public  override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			if (this.matchData.v != null)
			{
				foreach (CustomMatchPointDefinition matchingTransaction in this.matchData.v)
				{
					sb.Append(matchingTransaction.getName());
					// The separator follows every name, the last one included, but only when the
					// list holds more than one entry; a single definition prints just its name.
					if (this.matchData.v.Count > 1)
					{
						sb.Append(yi.l(null, 1289256434, '£', 1));
					}
				}
			}
			else
			{
				sb.Append(ErrorConfiguration.j(4, 847564676, typeof (com.ralbevel.ee.dto.pb.EntryPointDiscoveryResult), 'k'));
			}
			
			// The first placeholder receives the names list as an object and the second receives
			// the joined definition names.
			return String.Format(yi.l(null, 1289246912, 'B', 0), (object) this.matchingNames, (object) sb.ToString());
		}
		
		public virtual void  setMatchedCustomMatchPointDefinition(CustomMatchPointDefinition def)
		{
			this.matchData.e = def;
		}
		
		public virtual CustomMatchPointDefinition getMatchedCustomMatchPointDefinition()
		{
			return this.matchData.e;
		}
	}
}
