/*
 * Holds the chain strings that describe a call's path: root, from- and to-component chains, exit
 * type and subtype chains, the out-of-process thread chain, from-component ids and a
 * snapshot-enabled flag. Some values live in chainState and the rest in fields. The chain getters
 * pass through appendChainStart, so they never return null. getRoot and getFromCompIds return null
 * when unset.
 */
using com.alvirel.util.org.apache.log4j;
using System.Collections.Generic;
using com.alvirel.ee.agent.util.log4j;
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class HeaderChain
	{
		/// <summary>
		/// The logger's name is the transaction-service log context plus a fixed suffix. Only
		/// setRoot uses it.
		/// </summary>
		private static readonly com.alvirel.util.org.apache.log4j.dd logger = com.alvirel.util.org.apache.log4j.dd.rr(LogContext.TRANSACTION_SERVICE + AlviRel.Coordinator.CoordinatorService.uf.d(8, 1880731522, null));
		private string fromCompChain;
		private string exitTypeCallChain;
		private string exitSubTypeCallChain;
		/// <summary>
		/// Set together with fromCompChain in setFromCompChain. The list is stored by reference, so
		/// later changes by the caller show through getFromCompIds.
		/// </summary>
		private global::System.Collections.Generic.IList<string> fromCompIds;
		private Ionic.Zip.ZipOutputStream.w chainState = new Ionic.Zip.ZipOutputStream.w();
		public HeaderChain()
		{
		}
		public virtual string getRoot()
		{
			return this.chainState.q;
		}
		public virtual void setRoot(string root)
		{
			// The message is built only when debug logging is on. ToString runs before the
			// assignment below, so the log shows the old state next to the new root, with fixed
			// text standing in for a null root.
			if (HeaderChain.logger.isDebugEnabled())
			{
				HeaderChain.logger.debug(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(8, 847564654, typeof(Ionic.Zlib.yb.ut), 'À') + ToString() + AlviRel.Coordinator.CoordinatorService.uf.d(2, 1880731558, null) + (root != null? root : com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255316, '\'', 1)));
			}
			this.chainState.q = (object)((object)root) as string;
		}
		private string appendChainStart(string a)
		{
			// Null becomes a fixed default string. Any non-null value, including an empty string,
			// is returned unchanged.
			return a == null? com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255314, '\u009B', 4) : a;
		}
		public virtual string getFromCompChainString
		(
		)
		{
			return this.appendChainStart(this.fromCompChain);
		}
		public virtual void setFromCompChain(global::System.Collections.Generic.IList<string> componentFromIDs, string fromCompChain)
		{
			this.fromCompIds = componentFromIDs;
			this.fromCompChain = fromCompChain;
		}
		public virtual string getToCompChain
		(
		)
		{
			return this.appendChainStart(this.chainState.t);
		}
		public virtual void setToCompChain(string toCompChain)
		{
			this.chainState.t = (object)((object)toCompChain) as string;
		}
		public virtual string getExitSubTypeCallChain
		(
		)
		{
			return this.appendChainStart(this.exitSubTypeCallChain);
		}
		public virtual void setExitSubTypeCallChain(string exitSubTypeCallChain)
		{
			this.exitSubTypeCallChain = exitSubTypeCallChain;
		}
		public virtual string getExitTypeCallChain
		(
		)
		{
			return this.appendChainStart(this.exitTypeCallChain);
		}
		public virtual void setExitTypeCallChain(string exitType)
		{
			this.exitTypeCallChain = exitType;
		}
		public virtual bool isSnapshotEnabledSet
		(
		)
		{
			return this.chainState.i;
		}
		/// <summary>
		/// The flag can only be raised, and nothing shown clears it.
		/// </summary>
		public virtual void setSnapshotEnabledSet
		(
		)
		{
			this.chainState.i = (bool)true;
		}
		public virtual global::System.Collections.Generic.IList<string> getFromCompIds
		(
		)
		{
			return this.fromCompIds;
		}
		/// <summary>
		/// Prints every stored value, including nulls, which concatenation renders as empty text.
		/// fromCompIds is concatenated directly, so it shows the list object's own ToString rather
		/// than its items.
		/// </summary>
		public override string ToString()
		{
			return AlviRel.Utils.Wrappers.br.s(1, 31, 12, 1011694988) + this.chainState.q + '\'' + AlviRel.Utils.Wrappers.br.s(1, 22, 2, 1011694904) + this.fromCompChain + '\'' + com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(11L, 4, 1859160011) + this.chainState.t + '\'' + com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(15L, 3, 1859160058) + this.exitTypeCallChain + '\'' + com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 1, 7, 1277671154) + this.exitSubTypeCallChain + '\'' + com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289246865, '\u0013', 2) + this.chainState.i + com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(2L, 0, 543356404) + this.fromCompIds + com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(4, 847564730, typeof(ITransactionWatchman), '\u0092') + this.chainState.l + '\'' + '}';
		}
		public virtual string getThreadCallChainForOutOfProcess()
		{
			return this.appendChainStart(this.chainState.l);
		}
		public virtual void setThreadCallChainForOutOfProcess(string threadCallChainForOutOfProcess)
		{
			this.chainState.l = (string)((object)threadCallChainForOutOfProcess);
		}
	}
}
