/*
 * Holds one instrumentation point: a method definition plus the custom metric definitions and
 * data-gatherer configurations attached to it, and either an apply-to-all-transactions flag or a
 * list of business transaction ids. copy() builds a new instance in which the method definition
 * and each metric and gatherer entry are deep-copied, so edits to those parts of the copy do not
 * reach the original. Every setter stores the reference it is given and every getter returns the
 * stored reference, so arrays are shared with callers rather than cloned.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using System.Collections.Generic;

namespace com.alvirel.ee.controller.api.dto {
	public class InstrumentationPoint : APersistentObject, RalbevelSerializable {
        private const long serialVersionUID = 1L;

		private POJOMethodDefinition methodDefinition;
		/// <summary>
		/// copy() enumerates this array and dataGathererConfigurations without a null check, so
		/// both must be set, even if only to an empty array, before copy() is called.
		/// </summary>
		private InfoPointMetricDefinition[] customMetricDefinitions;
		private MethodInvocationDataGathererConfig[] dataGathererConfigurations;
		private bool applyForAllTransactions;
		private long[] businessTransactionIds;
		
		public  InstrumentationPoint() {
		}
		
		/// <summary>
		/// Builds the copy field by field through the setters; methodDefinition must be non-null
		/// because its own copy() is called directly.
		/// </summary>
		public override APersistentObject copy() {
            InstrumentationPoint newInstrumentationPoint = new InstrumentationPoint();
			newInstrumentationPoint.setMethodDefinition((POJOMethodDefinition) methodDefinition.copy());
            // Each metric definition is deep-copied into a list, which is then turned into an
            // array sized to the list count, so the new array has exactly as many entries as the
            // source.
            List<InfoPointMetricDefinition> listOfInfoPointMetricDefinition = new List<InfoPointMetricDefinition>();
            foreach (InfoPointMetricDefinition infoPointMetricDefinition in customMetricDefinitions) {
                listOfInfoPointMetricDefinition.Add(infoPointMetricDefinition.deepCopy());
            }
            newInstrumentationPoint.setCustomMetricDefinitions(
                CollectionHelper.collectionToArray(listOfInfoPointMetricDefinition, new InfoPointMetricDefinition[listOfInfoPointMetricDefinition.Count]));
            List<MethodInvocationDataGathererConfig> listOfMethodInvocationDataGathererConfig = new List<MethodInvocationDataGathererConfig>();
            foreach (MethodInvocationDataGathererConfig methodInvocationDataGathererConfig in dataGathererConfigurations) {
                listOfMethodInvocationDataGathererConfig.Add(methodInvocationDataGathererConfig.deepCopy());
            }
            
			newInstrumentationPoint.setDataGathererConfigurations(
                CollectionHelper.collectionToArray(listOfMethodInvocationDataGathererConfig, new MethodInvocationDataGathererConfig[listOfMethodInvocationDataGathererConfig.Count]));
			newInstrumentationPoint.setApplyForAllTransactions(this.applyForAllTransactions);
			// The id array is passed by reference, not cloned, so the original and the copy share
			// one long[] and an element change made through either shows in both.
			newInstrumentationPoint.setBusinessTransactionIds(businessTransactionIds);
			return newInstrumentationPoint;
		}
		
		#region Setter Getters
		public virtual bool isApplyForAllTransactions() {
			return applyForAllTransactions;
		}
		
		public virtual void setApplyForAllTransactions(bool applyForAllTransactions) {
			this.applyForAllTransactions = applyForAllTransactions;
		}

		public virtual long[] getBusinessTransactionIds() {
			return businessTransactionIds;
		}

		public virtual void setBusinessTransactionIds(long[] businessTransactionIds) {
			this.businessTransactionIds = businessTransactionIds;
		}

		public virtual MethodInvocationDataGathererConfig[] getDataGathererConfigurations() {
			return dataGathererConfigurations;
		}

		/// <summary>
		/// With params, callers may pass configurations one by one or as an array; an array
		/// argument is stored as is.
		/// </summary>
		public virtual void setDataGathererConfigurations(params MethodInvocationDataGathererConfig[] dataGathererConfigurations) {
			this.dataGathererConfigurations = dataGathererConfigurations;
		}

		public virtual InfoPointMetricDefinition[] getCustomMetricDefinitions() {
			return customMetricDefinitions;
		}

		public virtual void setCustomMetricDefinitions(params InfoPointMetricDefinition[] customMetricDefinitions) {
			this.customMetricDefinitions = customMetricDefinitions;
		}

		public virtual POJOMethodDefinition getMethodDefinition() {
			return methodDefinition;
		}

		public virtual void setMethodDefinition(POJOMethodDefinition methodDefinition) {
			this.methodDefinition = methodDefinition;
		}
		#endregion
	}
}
