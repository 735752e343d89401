/*
 * Overrides how a POJO acceptor identifies a custom business transaction. When the current BT
 * context carries a cross-app bread crumb, the transaction is named from the matching
 * CustomActivityContext's naming rules applied to the intercepted call. Otherwise the base POJO
 * matching is used.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
	public class CustomActivityTransactionAcceptor : POJOTransactionAcceptor
	{
		public CustomActivityTransactionAcceptor(ITransactionMonitor monitor) : base(monitor)
		{
		}

		protected internal override ResolvedTransaction identifyCustomBusinessTransaction(IMatchPointPayload matchPointPayload, int transformationId, ITransactionMonitor transactionMonitor, IConfigHolder entryPointDelegate)
		{
			// A bread crumb means the name is built from the intercepted call itself, skipping the
			// base class's match point lookup.
			if (transactionMonitor.getBTContext().getCrossAppBreadCrumb() != null)
			{
				CustomActivityContext ctx = CustomActivityUtil.getRuleContext<CustomActivityContext>(transactionMonitor, transformationId, typeof(CustomActivityContext));
				// Casts without a check, so any other payload type throws InvalidCastException.
				MethodExecutionEnvironment env = ((BasicMatchPointPayload) matchPointPayload).getMethodEnv();
				string name = CustomActivityUtil.getName(env.getInvokedObject(), env.getClassName(), env.getMethodName(), env.getParamValues(), ctx.getNamingRules());

				// No match point definitions are attached, only the single computed name.
				ResolvedTransaction resolvedTransaction = new ResolvedTransaction(AgentCollectionHelper.emptySet<CustomMatchPointDefinition>());
				resolvedTransaction.setMatchingNames(CollectionHelper.createSingletonSet(name));
				return resolvedTransaction;
			}
			return base.identifyCustomBusinessTransaction(matchPointPayload, transformationId, transactionMonitor, entryPointDelegate);
		}
	}

}
