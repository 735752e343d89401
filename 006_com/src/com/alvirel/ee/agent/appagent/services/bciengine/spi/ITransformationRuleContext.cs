namespace com.alvirel.ee.agent.appagent.services.bciengine.spi
{
	/// <summary>
	/// What a transformation rule carries to the interceptors it installs (the custom match
	/// point, exit point, logger or memory rule it came from).
	/// </summary>
	public interface ITransformationRuleContext
	{
	}
}
