namespace com.alvirel.ee.controller.api.constants
{
	/// <summary>
	/// This constants is to set the context of the BCI rule.
	/// </summary>
	internal class BCIRuleContextConstants
	{
		/// <summary>
		/// Rule context names for BCI rules.
		/// </summary>
		public const string POJO_METHOD = "POJO_METHOD";
		public const string STATIC_FIELD = "STATIC_FIELD";
	}

}
