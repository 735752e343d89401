/*
 * Decides how the name of a backend exit type is reported, through one shared instance whose
 * single flag can switch subtype naming off at run time. registerConfigProperties subscribes the
 * instance to one transaction monitoring property, and servicePropertyChanged then rewrites the
 * flag from the new value and logs it. getExitTypeName consults isGenericExitType, and both read
 * the flag first, so a change takes effect on the next call without any locking.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor 
{
	/// <summary>
	/// This class is used to configure the naming of backend exit types.
	/// 
	/// </summary>
	public class ExitTypeConfiguration : IServicePropertyListener, IExitTypeConfiguration
	{

		private static readonly dd logger = dd.rr(com.alvirel.ee.agent.util.log4j.LogContext.TRANSACTION_SERVICE + AlviRel.Coordinator.CoordinatorService.uf.d(2, 1880731442, null));

		//singleton instance
		/// <summary>
		/// the default configuration enables subtype naming
		/// </summary>
		private static readonly ExitTypeConfiguration INSTANCE = new ExitTypeConfiguration();

		//configuration properties
		private static readonly string ENABLE_EXIT_SUBTYPE_NAMING_PROPERTY = AlviRel.Coordinator.CoordinatorService.uf.d(4, 1880731419, null);
		private static readonly bool ENABLE_EXIT_SUBTYPE_NAMING_DEFAULT = false;

		/// <summary>
		/// volatile, so a value written by servicePropertyChanged on one thread is seen by other
		/// threads calling the naming methods.
		/// </summary>
		private volatile bool disableSubtypeNaming = false; //dynamically configurable


		protected internal ExitTypeConfiguration()
		{
		}

		public ExitTypeConfiguration(bool disableSubtypeNaming)
		{
			this.disableSubtypeNaming = disableSubtypeNaming;
		}


		public virtual void registerConfigProperties(IConfigManager configManager)
		{
			// Only this one property name is listed, yet servicePropertyChanged still checks the
			// name before acting on it.
			configManager.registerConfigPropertyChangeListener(AgentServiceNames.TRANSACTION_MONITORING_SERVICE_NAME, new string[] {ENABLE_EXIT_SUBTYPE_NAMING_PROPERTY}, this);
		}

		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			string logMsg;

			if (ENABLE_EXIT_SUBTYPE_NAMING_PROPERTY.Equals(propertyName))
			{
				disableSubtypeNaming = com.alvirel.ee.util.stringop.ox.m(newPropertyValue, ENABLE_EXIT_SUBTYPE_NAMING_DEFAULT);
				logMsg = string.Format(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(5, 2, 543356099), ENABLE_EXIT_SUBTYPE_NAMING_PROPERTY, disableSubtypeNaming);
				logger.info(logMsg);
			}
		}

		/// <returns> whether a generic name should be assigned to the exit type </returns>
		public virtual bool isDisableSubtypeNaming()
		{
			return this.disableSubtypeNaming;
		}

		public virtual bool isGenericExitType(TransactionExitPointType? exitType, string exitSubtype)
		{
			if (disableSubtypeNaming)
			{
				return false;
			}

			if (exitType != TransactionExitPointType.CUSTOM)
			{
				return false;
			}

			if (exitSubtype == null)
			{
				return false;
			}

			// True only for a CUSTOM exit with a non-null subtype other than the text CUSTOM, so
			// CUSTOM with subtype "Queue" gives true, while CUSTOM with subtype "CUSTOM" gives
			// false.
			return !exitSubtype.Equals(TransactionExitPointType.CUSTOM.ToString());
		}

		public virtual string getExitTypeName(TransactionExitPointType? exitType, string exitSubtype)
		{
			if (disableSubtypeNaming)
			{
				// exitType.Value throws InvalidOperationException when exitType is null, so
				// callers must always pass a type.
				return exitType.Value.ToString();
			}

			if (isGenericExitType(exitType, exitSubtype))
			{
				// A generic custom exit is named by its subtype, so CUSTOM with subtype "Queue" is
				// reported as "Queue"; every other case falls through to the enum's name.
				return exitSubtype;
			}

			return exitType.Value.ToString();
		}

		public static ExitTypeConfiguration getInstance()
		{
			return INSTANCE;
		}
	}
}
