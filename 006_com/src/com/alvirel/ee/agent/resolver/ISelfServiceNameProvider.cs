namespace com.alvirel.ee.agent.resolver
{
	/// <summary>
	/// Implementations will read user supplied and environment sources for naming information to generate the application, component,
	/// and component node name.
	/// </summary>
    public interface ISelfServiceNameProvider
	{

		/// <returns> the application name </returns>
		string getApplicationName();

		/// <returns> the application component name </returns>
		string getApplicationComponentName();

		/// <returns> the application component node name </returns>
		string getApplicationComponentNodeName();


		/// <summary>
		/// This method is a companion for the public API to set the </br>
		/// application name and must be supported in all implementations accordingly. </br>
		/// Setting application name allows the user to set it to something other than a file pointer. </br>
		/// Note: this method does NOT alter the registration process </br>
		/// Registration is not possible until its information is available </br>
		/// and the application/component names reference the metadata returned </br>
		/// </summary>
		void setApplicationName(string appName);

		/// <summary>
		/// This method is a companion for the public API to set the </br>
		/// application component name and must be supported in all implementations accordingly. </br>
		/// Setting application name allows the user to set it to something other than a file pointer. </br>
		/// Note: this method does NOT alter the registration process </br>
		/// Registration is not possible until its information is available </br>
		/// and the application/component names reference the metadata returned </br>
		/// </summary>
		void setApplicationComponentName(string tierName);

		/// <summary>
		/// This method is required when we want to update the name resolver as to which node it is resolving </br>
		/// for therefore in the CLR profiler we need to give it the node name to resolve for. </br>
		/// Setting application name allows the user to set it to something other than a file pointer. </br>
		/// Note: this method does NOT alter the registration process </br>
		/// Registration is not possible until its information is available </br>
		/// and the application/component names reference the metadata returned </br>
		/// </summary>
		void setApplicationComponentNodeName(string nodeName);

		/// <summary>
		/// In the .NET Agent we are using this method after the name resolvance to set a flag so we know whether or not the data can be sent to the controller.
		/// </summary>
		void resolveNames();

		/// <summary>
		/// In the .NET Agent we are using this method after the name resolvance to set a flag so we know whether or not the data can be sent to the controller.
		/// </summary>
		bool isDeferredResolutionComplete();

		/// <summary>
		/// Answers whether registration must wait for name resolution. It pairs with
		/// isDeferredResolutionComplete, which the .NET agent uses to decide whether data may be
		/// sent to the controller.
		/// </summary>
		bool shouldRegistrationBeDeferred();

		/// <summary>
		/// Supplies the registration metadata. The setters' docs say registration is not possible
		/// until this information is available and the application and component names reference
		/// it.
		/// </summary>
		void setAgentRegistrationInfo(AgentRegistrationInfo agentRegistrationInfo);

		/// <summary>
		/// A lifecycle notification with no arguments. The provider learns only that startup has
		/// finished.
		/// </summary>
		void allServicesStarted();

        /// <summary>
        /// In the .NET Agent we are using this method after the name resolvance to retrieve if component (Tier) name was generated </br>
        /// </summary>
        /// <returns> boolean value.
        /// </returns>
		bool isComponentNameWasGenerated();


    }

}
