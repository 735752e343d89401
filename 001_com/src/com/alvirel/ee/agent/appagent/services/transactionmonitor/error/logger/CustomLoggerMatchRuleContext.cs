/*
 * Immutable rule context that copies three values from a custom logger definition: the disable
 * flag, the method definition and the index of the exception parameter. Equality compares all
 * three, while the hash uses only the definition. Contexts that differ only in the flag or the
 * index therefore share a hash but are not equal.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	using EqualsUtil = com.alvirel.ee.util.collections.EqualsUtil;
	using POJOMethodDefinition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJOMethodDefinition;
	using CustomLoggerDefinition = com.alvirel.ee.controller.api.dto.CustomLoggerDefinition;
	using ATransformationRuleContext = com.alvirel.ee.agent.appagent.services.bciengine.spi.ATransformationRuleContext;

	public class CustomLoggerMatchRuleContext : ATransformationRuleContext
	{
		private readonly bool disable;
		private readonly POJOMethodDefinition definition;
		private readonly int methodParamExceptionIndex;

		public CustomLoggerMatchRuleContext(CustomLoggerDefinition customLoggerDefinition)
		{
			this.disable = customLoggerDefinition.isDisable();
			this.definition = customLoggerDefinition.getDefinition();
			this.methodParamExceptionIndex = customLoggerDefinition.getMethodParamExceptionIndex();
		}

		protected internal override int _hashCode()
		{
			if (definition != null)
			{
				return definition.GetHashCode();
			}
			// Every context without a definition gets this same constant hash.
			return 73;
		}

		protected internal override bool _equals(ATransformationRuleContext o)
		{
			// A context of any other type throws InvalidCastException at this cast.
			CustomLoggerMatchRuleContext context = (CustomLoggerMatchRuleContext)o;
			return EqualsUtil.safeCompareObjects(definition, context.definition) && disable == context.disable && methodParamExceptionIndex == context.methodParamExceptionIndex;
		}

		public virtual bool isDisable()
		{
			return disable;
		}

		public virtual POJOMethodDefinition getDefinition()
		{
			return definition;
		}

		public virtual int getMethodParamExceptionIndex()
		{
			return methodParamExceptionIndex;
		}
	}

}
