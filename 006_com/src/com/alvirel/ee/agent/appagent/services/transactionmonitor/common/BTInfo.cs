/*
 * Carries the minimum needed to create a business transaction where no context exists: an internal
 * name, an entry point type, a component ID and, optionally, component links. The name, component
 * ID and links are kept in three fields of the btInfo member, the type in its own nullable field,
 * and the getters and setters read and write them there. Hashing leaves out the links, because
 * Equals may ignore them.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	/// <summary>
	/// A simple POJO that captures minimal information about a BT to enable creation of a BT in the context of a contextless MatchPoint.
	/// </summary>
	public class BTInfo
	{
		/// <summary>
		/// Holds the BT name, the component ID and the component links.
		/// </summary>
		private com.alvirel.ee.util.ml.sv.j btInfo;
		
		/// <summary>
		/// Represents the BT type.
		/// </summary>
		private System.Nullable<com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointType> type;
		
		/// <summary>
		/// Sets only the name, type and component ID; use the four-argument constructor when
		/// component links should take part in Equals.
		/// </summary>
		public BTInfo(string internalName, System.Nullable<com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointType> type, long componentID)
		{
			this.btInfo.bdq = internalName;
			this.type = type;
			this.btInfo.i = componentID;
		}
		
		
		public BTInfo(string internalName, System.Nullable<com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointType> type, long componentID, IList<ComponentLink> componentLinks)
		{
			this.btInfo.bdq = (string) internalName;
			this.type = type;
			this.btInfo.i = componentID;
			this.btInfo.p = (IList<ComponentLink>) componentLinks;
		}
		
		public virtual string getInternalName()
		{
			return btInfo.bdq;
		}
		
		public virtual void  setInternalName(string internalName)
		{
			this.btInfo.bdq = internalName;
		}
		
		public virtual System.Nullable<com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointType> getType()
		{
			return type;
		}
		
		public virtual void  setType(System.Nullable<com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointType> type)
		{
			this.type = type;
		}
		
		public virtual long getComponentID()
		{
			return btInfo.i;
		}
		
		public virtual void  setComponentID(long componentID)
		{
			this.btInfo.i = componentID;
		}
		
		public virtual IList<ComponentLink> getComponentLinks()
		{
			return btInfo.p;
		}
		
		public virtual void  setComponentLinks(IList<ComponentLink> componentLinks)
		{
			this.btInfo.p = (IList<ComponentLink>) componentLinks;
		}

		public override bool Equals(object o)
		{
			// Uses an is test rather than an exact type check, so an instance of a subclass can
			// compare equal to a BTInfo.
			if (!(o is BTInfo))
				return false;

			BTInfo that = (BTInfo) o;
			
			// A null internal name matches only another null name.
			if (!string.Equals(this.btInfo.bdq, that.getInternalName()))
				return false;
			// This compares nullable enums, so two null types are equal and a null type never
			// equals a set one.
			if (type != that.getType())
				return false;
			if (this.btInfo.i != that.getComponentID())
				return false;
			// Links count only when both sides have them: if either list is null the links are
			// skipped, and otherwise vd.i must accept the two lists.
			if (this.btInfo.p != null && that.getComponentLinks() != null && !com.alvirel.ee.util.collections.vd.i<ComponentLink>(this.btInfo.p, that.getComponentLinks()))
				return false;
			
			return true;
		}
		
		public override int GetHashCode()
		{
			// Hashes the name, type and component ID through dy.e but not the links, since Equals
			// can treat objects with different or missing links as equal, and including the links
			// would give such objects different hashes.
			int result = com.alvirel.ee.util.math.dy.e(btInfo.bdq, type, btInfo.i);
			return result;
		}
		
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// A null type is written as "null".
			sb.Append(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(5L, 2, 543356240)).Append(btInfo.bdq).Append(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(7L, 2, 543356203)).Append(type.HasValue ? (object) com.alvirel.ee.util.enums.xt.d<com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointType>((int) type.Value, type) : "null").Append(AlviRel.Utils.Wrappers.br.s(2, 16, 13, 1011695032)).Append(btInfo.i).Append(AlviRel.Coordinator.CoordinatorService.uf.d(3, 1880734198, null));
			return sb.ToString();
		}

		/// <summary>
		/// Auto layout lets the runtime place the four fields in any order, so no code may depend
		/// on their position in memory.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		internal struct AgentMetricInfo
		{
			internal long id;
			internal System.Nullable<com.alvirel.ee.controller.api.constants.MetricClusterRollupType> clusterRollupType;
			internal System.Nullable<com.alvirel.ee.controller.api.constants.AgentType> agentType;
			internal string name;
		}
	}
}
