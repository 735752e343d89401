namespace com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles
{
	public enum PercentileMethod
	{ //These values are what we write to persisted metric data. Never change a value if it has been released because it will violate the persistence contract.
		/// <summary>
		/// Because the values are explicit, reordering the members leaves the persisted 0 and 1
		/// unchanged.
		/// </summary>
		METHOD_1_EXTENDED_PSQUARE_ALGORITHM = 0,
		METHOD_2_QUANTILE_DIGEST_ALGORITHM = 1
	}

}
