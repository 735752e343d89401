/*
 * Configuration for an information point: a target method definition, its metric definitions and a
 * JSON definition string. The public deepCopy makes a fresh instance and fills it through the
 * protected overload, which copies the name and the given application id, a copy of the method
 * definition, a deep copy of each metric definition, and the JSON string. The copy gets no id or
 * version.
 */
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.controller.api.dto
{
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using POJOMethodDefinition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJOMethodDefinition;

	public class InfoPointGathererConfig : AAppConfigObject, RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;

		private POJOMethodDefinition methodDefinition;
		private InfoPointMetricDefinition[] metricDefinitions;
		private string jsonDefinition;

		public virtual InfoPointGathererConfig deepCopy()
		{
			InfoPointGathererConfig copy = new InfoPointGathererConfig();
			deepCopy(copy, getApplicationId());
			return copy;
		}

		/// <summary>
		/// Taking the application id as a parameter lets a caller give the copy a different
		/// application. Filling a passed-in instance lets a subclass supply its own object.
		/// </summary>
		protected internal virtual void deepCopy(InfoPointGathererConfig copy, long applicationId)
		{
			copy.setName(getName());
			copy.setApplicationId(applicationId);

			POJOMethodDefinition methodDef = getMethodDefinition();
			// A null method definition stays unset on the copy instead of throwing.
			if (methodDef != null)
			{
				// The cast assumes copy() returns a POJOMethodDefinition; any other type throws
				// InvalidCastException.
				copy.setMethodDefinition((POJOMethodDefinition) methodDef.copy());
			}

			InfoPointMetricDefinition[] metricDefs = getMetricDefinitions();
			// A null array leaves the copy's array unset; an empty array yields a new empty array.
			// Every element must be non-null, since deepCopy is called on each.
			if (metricDefs != null)
			{
				IList<InfoPointMetricDefinition> copiedMetricDefs = new List<InfoPointMetricDefinition>();
				foreach (InfoPointMetricDefinition metricDef in metricDefs)
				{
					copiedMetricDefs.Add(metricDef.deepCopy());
				}
				// Builds an array of exactly the list's size in the same order, so three
				// definitions give a new array of length 3.
				copy.setMetricDefinitions(CollectionHelper.collectionToArray<InfoPointMetricDefinition>(copiedMetricDefs, new InfoPointMetricDefinition[copiedMetricDefs.Count]));
			}

			// Strings are immutable, so sharing the JSON reference between original and copy is
			// harmless.
			copy.setJsonDefinition(getJsonDefinition());
		}

		public virtual POJOMethodDefinition getMethodDefinition()
		{
			return methodDefinition;
		}

		public virtual void setMethodDefinition(POJOMethodDefinition methodDefinition)
		{
			this.methodDefinition = methodDefinition;
		}

		public virtual InfoPointMetricDefinition[] getMetricDefinitions()
		{
			return metricDefinitions;
		}

		public virtual void setMetricDefinitions(params InfoPointMetricDefinition[] metricDefinitions)
		{
			this.metricDefinitions = metricDefinitions;
		}

		public virtual string getJsonDefinition()
		{
			return jsonDefinition;
		}

		public virtual void setJsonDefinition(string jsonDefinition)
		{
			this.jsonDefinition = jsonDefinition;
		}

		public override string ToString()
		{
			return "InfoPointGathererConfig{" + "methodDefinition=" + methodDefinition + ", metricDefinitions=" + CollectionHelper.arrayToString(metricDefinitions) + ", jsonDefinition='" + jsonDefinition + '\'' + '}';
		}
	}
}
