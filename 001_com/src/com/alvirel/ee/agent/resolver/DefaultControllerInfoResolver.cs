/*
 * Reads the controller host, port, SSL flag, keystore file name and keystore password through
 * getProperty, and keeps them only as a ControllerInfo memento. getControllerHostInfo always
 * returns null and resolutionSucceeded always returns false, so any result is seen through
 * resolutionPartiallyCompleted and getControllerInfoMemento instead.
 */
using com.alvirel.ee.util.csspecific.threads;
using AlviRel.Log;
using System;

namespace com.alvirel.ee.agent.resolver
{
	public class DefaultControllerInfoResolver : ADefaultResolver, IControllerInfoResolver
	{
		private ControllerInfo.ControllerInfoMemento controllerInfoMemento;

		public DefaultControllerInfoResolver(ILogger logger) : base(logger)
		{
		}

		public virtual ControllerInfo getControllerHostInfo()
		{
			return null;
		}

		public virtual ControllerInfo.ControllerInfoMemento getControllerInfoMemento()
		{
			return controllerInfoMemento;
		}

		public override string getName()
		{
			return "Default Controller Info Resolver";
		}

		public override bool resolutionSucceeded()
		{
			// Always returns false because it is only concerned
			// with resolving the memento.
			return false;
		}

		public virtual bool resolutionPartiallyCompleted()
		{
			return controllerInfoMemento != null;
		}

		public override bool resolveAsync()
		{
			return false;
		}

		public override void run()
		{
		    logger.Debug($"{getName()} is running");

			// Get the rest of the properties
			var controllerHostName = getProperty(ALVIREL_CONTROLLER_HOST_NAME_ENV_VAR, ALVIREL_CONTROLLER_HOST_NAME_SYS_PROP, "controller host name");
			// The port and SSL flag stay strings here and are passed to the memento unparsed.
			var controllerPort = getProperty(ALVIREL_CONTROLLER_PORT_ENV_VAR, ALVIREL_CONTROLLER_PORT_SYS_PROP, "controller port");
			var sslEnabled = getProperty(ALVIREL_CONTROLLER_SSL_ENABLED_ENV_VAR, ALVIREL_CONTROLLER_SSL_ENABLED_SYS_PROP, "controller ssl enabled");
			var keystoreFileName = getProperty(ALVIREL_CONTROLLER_KEYSTORE_FILENAME_ENV_VAR, ALVIREL_CONTROLLER_KEYSTORE_FILENAME_SYS_PROP,  "controller keystore filename");
			var keystorePassword = getProperty(ALVIREL_CONTROLLER_KEYSTORE_PASSWORD_ENV_VAR, ALVIREL_CONTROLLER_KEYSTORE_PASSWORD_SYS_PROP, "controller keystore password");

			try
			{
				// If the memento constructor throws, the failure is logged as a warning and the
				// field keeps its previous value, which is null on a first run.
				saveToMemento(controllerHostName, controllerPort, sslEnabled, keystoreFileName, keystorePassword);
				
			}
			catch (Exception e)
			{
				logger.Warn(e, $"Error in {getName()} resolving controller info");
			}
			finally
			{
				if (logger.IsDebugEnabled)
				{
					// The keystore password is read but left out of this debug message.
					logger.Debug($"{getName()} finished running. Read:  hostName: {controllerHostName} portNo: {controllerPort} SSL-Enabled: {sslEnabled} Controller keystore filename{keystoreFileName}");
				}
			}
		}

		private void saveToMemento(string controllerHostName, string controllerPort, string sslEnabled, string keystoreFileName, string keystorePassword)
		{
			// Only the first five memento arguments come from properties; the other nine are null
			// and validation is left UNSPECIFIED.
			controllerInfoMemento = new ControllerInfo.ControllerInfoMemento(controllerHostName, controllerPort, sslEnabled, keystoreFileName, keystorePassword, null, null, null, null, null, null, null, null, null, com.alvirel.ee.util.httpclient.TrustManagerShouldDoDefaultValidation.UNSPECIFIED);
		}
	}
}
