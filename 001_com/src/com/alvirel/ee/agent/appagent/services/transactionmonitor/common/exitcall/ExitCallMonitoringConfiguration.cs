/*
 * Decides, for each kind of outgoing call, whether its metrics, its snapshot reporting and its
 * cross-tier correlation are switched off. The constructor reads comma-separated property values,
 * and servicePropertyChanged re-reads them when an update arrives. Each of the three list parsers
 * first clears its own flags and then sets one for each token it recognises, so a new value
 * replaces what the previous one set. The query methods map an exit type to its group's flag.
 * Metrics queries also ask externally supplied delegates, and correlation queries can defer to the
 * current call's backend settings.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	/// <summary>
	/// Flags live in volatile fields so query threads see values written by servicePropertyChanged.
	/// The custom-name sets are swapped for newly built instances rather than changed in place.
	/// </summary>
	public class ExitCallMonitoringConfiguration : IServicePropertyListener
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.ExitCallMonitoringConfiguration");

		/// <summary>
		/// Separates the custom exit names inside one custom token; getCustomExitPointNames passes
		/// the same character as a literal.
		/// </summary>
		private const string CUSTOM_EXIT_CALL_NAME_SEPARFATOR = "|";

		/// <summary>
		/// Upper-cased spellings that the metrics and snapshot parsers rewrite to the WEB_SERVICE
		/// constant's name before lookup. The correlation parser has no web-service group and does
		/// not rewrite them.
		/// </summary>
		public const string WEB_SERVICE_STRING_1 = "WEBSERVICE";

		public const string WEB_SERVICE_STRING_2 = "WEB-SERVICE";

		/// <summary>
		/// Marks a token as a list of custom exit names: the CUSTOM constant's name followed by a
		/// colon. It is tested before any upper-casing, so the prefix must match that name's case.
		/// </summary>
		private static readonly string CUSTOM_EXIT_INITIAL = EnumHelper.getNameForEnumConstant(TransactionExitPointType.CUSTOM) + ":";

		/// <summary>
		/// Property keys read by the constructor; servicePropertyChanged compares incoming names
		/// against literals with the same text.
		/// </summary>
		public const string DISABLE_APP_LEVEL_EXIT_CALL_MONITORING = "disable-app-level-exit-call-monitoring";

		public const string DISABLE_EXIT_CALL_MONITORING = "disable-exit-call-metrics-for";

		public const string DISABLE_EXIT_CALL_SNAPSHOTS = "disable-exit-call-snapshots-for";

		public const string DISABLE_EXIT_CALL_CORRELATION = "disable-exit-call-correlation-for";

		public const string EXIT_CALL_CORRELATION_ADVANCED_DISABLE = "exit-call-correlation-advanced-disable";

		/// <summary>
		/// Starts as disabled, and readAppLevelMonitorFlag falls back to true when the property is
		/// empty.
		/// </summary>
		private volatile bool disableAppLevelExitCallMonitoring = true;

		/// <summary>
		/// Metrics switches, one per group; each covers several exit types, e.g. the JMS flag
		/// answers for MQ, JMS, DOTNETMessaging and MSMQ in disableMonitoring.
		/// </summary>
		private volatile bool disableJDBCMonitoring = false;

		private volatile bool disableJMSMonitoring = false;

		private volatile bool disableWebServiceMonitoring = false;

		private volatile bool disableHTTPMonitoring = false;

		private volatile bool disableRMIMonitoring = false;

		private volatile bool disableThriftMonitoring = false;

		private volatile bool disableWCFMonitoring = false;

		private volatile bool disableCustomMonitoringField = false;

		/// <summary>
		/// Custom exit names parsed from a custom token; read only through disableCustomMonitoring.
		/// </summary>
		private volatile ADHashSet<string> disableCustomMonitoringTypes = new ADHashSet<string>();

		/// <summary>
		/// Snapshot switches, grouped like the metrics ones except that MQ has none.
		/// </summary>
		private volatile bool disableJDBCSnapshots = false;

		private volatile bool disableJMSSnapshots = false;

		private volatile bool disableWebServiceSnapshots = false;

		private volatile bool disableHTTPSnapshots = false;

		private volatile bool disableRMISnapshots = false;

		private volatile bool disableThriftSnapshots = false;

		private volatile bool disableWCFSnapshots = false;

		private volatile bool disableCustomSnapshotsField = false;

		/// <summary>
		/// Read by disableSnapshots for CUSTOM and CUSTOM_ASYNC, together with the all-custom field
		/// above.
		/// </summary>
		private volatile ADHashSet<string> disableCustomSnapshotsTypes = new ADHashSet<string>();

		/// <summary>
		/// Correlation switches; there are none for JDBC, ADODOTNET or web services, so those types
		/// never have correlation disabled by flags.
		/// </summary>
		private volatile bool disableJMSCorrelation = false;

		private volatile bool disableHTTPCorrelation = false;

		private volatile bool disableRMICorrelation = false;

		private volatile bool disableThriftCorrelation = false;

		private volatile bool disableWCFCorrelation = false;

		private volatile bool disableCustomCorrelationField = false;

		private volatile ADHashSet<string> disableCustomCorrelationTypes = new ADHashSet<string>();

		/// <summary>
		/// When true, and a current exit call exists, disableCorrelation looks up the flags with
		/// that call's own type and name in preference to the caller's arguments.
		/// </summary>
		private volatile bool exitCallCorrelationAdvancedDisable;

		/// <summary>
		/// Indexed by the integer value of TransactionExitPointType; a null slot means no delegate
		/// and therefore no extra disabling.
		/// </summary>
		private IExitPointDelegate[] exitPointDelegates;

		/// <summary>
		/// Keyed by custom exit name; consulted for CUSTOM and CUSTOM_ASYNC metrics.
		/// </summary>
		private ADConcurrentHashMap<string, IExitPointDelegate> genericExitPointDelegates;

		public ExitCallMonitoringConfiguration(ADMap<string, string> props, IExitPointDelegate[] exitPointDelegates, ADConcurrentHashMap<string, IExitPointDelegate> genericExitPointDelegates)
		{
			// Each parser clears its flags before reading, so the starting state matches what a
			// live update with the same value would produce.
			readAppLevelMonitorFlag(props.get(DISABLE_APP_LEVEL_EXIT_CALL_MONITORING));
			readMonitoringFlags(props.get(DISABLE_EXIT_CALL_MONITORING));
			readSnapshotFlags(props.get(DISABLE_EXIT_CALL_SNAPSHOTS));
			readCorrelationFlags(props.get(DISABLE_EXIT_CALL_CORRELATION));
			// A value that is not a recognisable boolean leaves advanced disable off.
			setExitCallCorrelationAdvancedDisable(StringOperations.safeParseBoolean(props.get(EXIT_CALL_CORRELATION_ADVANCED_DISABLE), false));
			this.exitPointDelegates = exitPointDelegates;
			this.genericExitPointDelegates = genericExitPointDelegates;
		}

		public virtual bool isDisabledInExitPointDelegate(TransactionExitPointType? exitType)
		{
			// exitType must have a value, since .Value throws otherwise, and its integer value
			// must fall inside the array. A missing delegate counts as enabled.
			IExitPointDelegate exitPointDelegate = exitPointDelegates[(int)exitType.Value];
			return exitPointDelegate != null && !exitPointDelegate.isEnabled();
		}

		public virtual bool isDisabledInExitPointDelegateForCustom(string exitSubType)
		{
			// Returns false when no delegate is registered under the name, including when
			// exitSubType is unknown to the map.
			IExitPointDelegate exitPointDelegate = genericExitPointDelegates.get(exitSubType);
			return exitPointDelegate != null && !exitPointDelegate.isEnabled();
		}

		public virtual bool isAppLevelExitCallMonitoringDisabled()
		{
			return disableAppLevelExitCallMonitoring;
		}

		/// <summary>
		/// Checks only the parsed name set; the custom branch of disableMonitoring does not call
		/// this.
		/// </summary>
		public virtual bool disableCustomMonitoring(string exitPointName)
		{
			return disableCustomMonitoringTypes.contains(exitPointName);
		}

		public virtual bool disableMonitoring(TransactionExitPointType? exitType, string exitPointName)
		{
			// A null type is never reported as disabled.
			if (exitType.HasValue)
			{
				switch (exitType.GetValueOrDefault())
				{
					case TransactionExitPointType.JDBC:
					case TransactionExitPointType.ADODOTNET:
						// The group flag is tested first, and the delegate array is indexed only
						// when that flag is false.
						return disableJDBCMonitoring || isDisabledInExitPointDelegate(exitType);
					case TransactionExitPointType.WEB_SERVICE:
						return disableWebServiceMonitoring || isDisabledInExitPointDelegate(exitType);
					// MQ shares the JMS metrics flag here, while disableSnapshots and
					// shouldDisableCorrelation return false for MQ.
					case TransactionExitPointType.MQ:
					case TransactionExitPointType.JMS:
					case TransactionExitPointType.DOTNETMessaging:
					case TransactionExitPointType.MSMQ:
						return disableJMSMonitoring || isDisabledInExitPointDelegate(exitType);
					case TransactionExitPointType.HTTP:
						return disableHTTPMonitoring || isDisabledInExitPointDelegate(exitType);
					case TransactionExitPointType.RMI:
					case TransactionExitPointType.DOTNETRemoting:
						return disableRMIMonitoring || isDisabledInExitPointDelegate(exitType);
					case TransactionExitPointType.THRIFT:
						return disableThriftMonitoring || isDisabledInExitPointDelegate(exitType);
					case TransactionExitPointType.WCF:
						return disableWCFMonitoring || isDisabledInExitPointDelegate(exitType);
					case TransactionExitPointType.CUSTOM:
					case TransactionExitPointType.CUSTOM_ASYNC:
						// Custom types look up the name-keyed delegate map instead of the array,
						// so exitPointName selects the delegate.
						return disableCustomMonitoringField || isDisabledInExitPointDelegateForCustom(exitPointName);
					// Types not listed, and the ones listed just below, fall through to return
					// false.
					default:
						break;
					case TransactionExitPointType.FILE_SERVER:
					case TransactionExitPointType.MAIL_SERVER:
					case TransactionExitPointType.CASSANDRA:
					case TransactionExitPointType.WEBSOCKET:
					case TransactionExitPointType.LDAP:
					case TransactionExitPointType.CORBA:
					case TransactionExitPointType.RABBITMQ:
					case TransactionExitPointType.DOTNETDirectoryServices:
						break;
				}
			}
			return false;
		}

		public virtual bool disableCustomSnapshots(string exitPointName)
		{
			return disableCustomSnapshotsTypes.contains(exitPointName);
		}

		/// <summary>
		/// No delegate is consulted here; only the flags parsed from the snapshot property decide.
		/// </summary>
		public virtual bool disableSnapshots(TransactionExitPointType? exitType, string exitPointName)
		{
			if (exitType.HasValue)
			{
				switch (exitType.GetValueOrDefault())
				{
					case TransactionExitPointType.JDBC:
					case TransactionExitPointType.ADODOTNET:
						return disableJDBCSnapshots;
					case TransactionExitPointType.WEB_SERVICE:
						return disableWebServiceSnapshots;
					case TransactionExitPointType.JMS:
					case TransactionExitPointType.DOTNETMessaging:
					case TransactionExitPointType.MSMQ:
						return disableJMSSnapshots;
					case TransactionExitPointType.HTTP:
						return disableHTTPSnapshots;
					case TransactionExitPointType.RMI:
					case TransactionExitPointType.DOTNETRemoting:
						return disableRMISnapshots;
					case TransactionExitPointType.THRIFT:
						return disableThriftSnapshots;
					case TransactionExitPointType.WCF:
						return disableWCFSnapshots;
					case TransactionExitPointType.CUSTOM:
					case TransactionExitPointType.CUSTOM_ASYNC:
						// A custom call is excluded when all custom snapshots are off or when its
						// name is in the parsed set.
						return disableCustomSnapshotsField || disableCustomSnapshots(exitPointName);
					default:
						break;
					case TransactionExitPointType.FILE_SERVER:
					case TransactionExitPointType.MAIL_SERVER:
					case TransactionExitPointType.CASSANDRA:
					case TransactionExitPointType.MQ:
					case TransactionExitPointType.WEBSOCKET:
					case TransactionExitPointType.LDAP:
					case TransactionExitPointType.CORBA:
					case TransactionExitPointType.RABBITMQ:
					case TransactionExitPointType.DOTNETDirectoryServices:
						break;
				}
			}
			return false;
		}

		public virtual bool disableCustomCorrelation(string exitPointName)
		{
			return disableCustomCorrelationTypes.contains(exitPointName);
		}

		private void setExitCallCorrelationAdvancedDisable(bool newValue)
		{
			exitCallCorrelationAdvancedDisable = newValue;
		}

		public virtual bool disableCorrelation(TransactionExitPointType? exitType, string exitPointName, CurrentExitCall currentExitCall)
		{
			// Without a current call, only the flags for the given type and name apply.
			if (currentExitCall != null)
			{
				// Backend configuration wins: if it does not allow correlation for this call,
				// correlation is off whatever the flags say.
				if (!currentExitCall.isCorrelationEnabledByBackendConfig())
				{
					return true;
				}
				if (exitCallCorrelationAdvancedDisable)
				{
					// Non-null values from the current call replace the arguments. For example,
					// with argument HTTP and call type WCF, disableWCFCorrelation is returned.
					return shouldDisableCorrelation(currentExitCall.getExitType() ?? exitType, currentExitCall.getExitName() ?? exitPointName);
				}
			}
			return shouldDisableCorrelation(exitType, exitPointName);
		}

		/// <summary>
		/// Only messaging, HTTP, remoting, Thrift, WCF and custom types have correlation flags; any
		/// other type, or a null one, yields false.
		/// </summary>
		private bool shouldDisableCorrelation(TransactionExitPointType? exitType, string exitPointName)
		{
			if (exitType.HasValue)
			{
				switch (exitType.GetValueOrDefault())
				{
					case TransactionExitPointType.JMS:
					case TransactionExitPointType.DOTNETMessaging:
					case TransactionExitPointType.MSMQ:
						return disableJMSCorrelation;
					case TransactionExitPointType.HTTP:
						return disableHTTPCorrelation;
					case TransactionExitPointType.RMI:
					case TransactionExitPointType.DOTNETRemoting:
						return disableRMICorrelation;
					case TransactionExitPointType.THRIFT:
						return disableThriftCorrelation;
					case TransactionExitPointType.WCF:
						return disableWCFCorrelation;
					case TransactionExitPointType.CUSTOM:
					case TransactionExitPointType.CUSTOM_ASYNC:
						return disableCustomCorrelationField || disableCustomCorrelation(exitPointName);
					default:
						return false;
				}
			}
			return false;
		}

		/// <summary>
		/// propertyName selects which parser runs and must be non-null, since Equals is called on
		/// it. Names other than the five keys change nothing.
		/// </summary>
		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			// Every update is logged, including those for keys that are then ignored.
			logger.Info($"Received property update for [{propertyName}], value[{newPropertyValue}]");
			if (propertyName.Equals("disable-exit-call-metrics-for"))
			{
				readMonitoringFlags(newPropertyValue);
			}
			else if (propertyName.Equals("disable-exit-call-snapshots-for"))
			{
				readSnapshotFlags(newPropertyValue);
			}
			else if (propertyName.Equals("disable-exit-call-correlation-for"))
			{
				readCorrelationFlags(newPropertyValue);
			}
			else if (propertyName.Equals("disable-app-level-exit-call-monitoring"))
			{
				readAppLevelMonitorFlag(newPropertyValue);
			}
			else if (propertyName.Equals("exit-call-correlation-advanced-disable"))
			{
				setExitCallCorrelationAdvancedDisable(StringOperations.safeParseBoolean(newPropertyValue, false));
			}
		}

		private void readCorrelationFlags(string monitoringProperty)
		{
			// Clearing first means a type dropped from the new value stops having its correlation
			// disabled.
			disableJMSCorrelation = false;
			disableHTTPCorrelation = false;
			disableRMICorrelation = false;
			disableThriftCorrelation = false;
			disableWCFCorrelation = false;
			disableCustomCorrelationField = false;
			disableCustomCorrelationTypes = CollectionHelper.emptySerializableSet<string>();
			// An empty value leaves every correlation flag cleared and the custom-name set empty.
			if (StringOperations.isEmpty(monitoringProperty))
			{
				return;
			}
			// Tokens are comma-separated and trimmed, e.g. " http , wcf " yields "http" and "wcf"
			// before the upper-casing below.
			IStringTokenizer stringTokenizer = StringOperations.createStringTokenizer(monitoringProperty, ",");
			while (stringTokenizer.hasMoreTokens())
			{
				string token = stringTokenizer.nextToken().Trim();
				// Anything thrown while handling one token is caught and logged as a warning, so
				// later tokens are still applied.
				try
				{
					if (token.StartsWith(CUSTOM_EXIT_INITIAL))
					{
						// Each custom token builds a fresh set that replaces the current one, so
						// two custom tokens naming a and then b leave only b. Custom names keep
						// their original case.
						IList<string> customExitPointNames = getCustomExitPointNames(token);
						ADHashSet<string> customNames = new ADHashSet<string>(customExitPointNames.Count);
						foreach (string item in customExitPointNames)
						{
							customNames.add(item);
						}
						disableCustomCorrelationTypes = customNames;
						logger.Info($"Custom Exit call Correlation disabled for {disableCustomCorrelationTypes}");
					}
					else
					{
						// Only type tokens are upper-cased, using English-locale rules, before the
						// enum lookup.
						token = StringOperations.toUppercaseEnglishLocale(token);
						TransactionExitPointType? exitPointFromToken = getExitPointFromToken(token);
						// The log reads .Value before the HasValue check, so a token that matches
						// no type ends in the catch below.
						logger.Info($"{EnumHelper.getName(exitPointFromToken.Value)} exit call Correlation is disabled, outgoing calls will not be correlated");
						if (exitPointFromToken.HasValue)
						{
							switch (exitPointFromToken.GetValueOrDefault())
							{
								case TransactionExitPointType.JMS:
								case TransactionExitPointType.DOTNETMessaging:
								case TransactionExitPointType.MSMQ:
									disableJMSCorrelation = true;
									break;
								case TransactionExitPointType.HTTP:
									disableHTTPCorrelation = true;
									break;
								case TransactionExitPointType.RMI:
								case TransactionExitPointType.DOTNETRemoting:
									disableRMICorrelation = true;
									break;
								case TransactionExitPointType.THRIFT:
									disableThriftCorrelation = true;
									break;
								case TransactionExitPointType.WCF:
									disableWCFCorrelation = true;
									break;
								// Bare CUSTOM turns off correlation for every custom name;
								// CUSTOM_ASYNC has no case here and falls into default.
								case TransactionExitPointType.CUSTOM:
									disableCustomCorrelationField = true;
									break;
								// Types without a correlation flag, such as JDBC, are logged and
								// otherwise ignored.
								default:
									logger.Info("Invalid configuration specified for exit call correlation flag " + token);
									break;
							}
						}
						else
						{
							logger.Info("Invalid configuration specified for exit call correlation flag " + token);
						}
					}
				}
				catch (global::System.Exception)
				{
					logger.Warn("Invalid configuration specified for exit call correlation flag " + token);
				}
			}
		}

		private static TransactionExitPointType? getExitPointFromToken(string token)
		{
			// Looks up a TransactionExitPointType member by the token; callers have already
			// upper-cased it.
			return EnumHelper.getEnum<TransactionExitPointType>(typeof(TransactionExitPointType), token);
		}

		private IList<string> getCustomExitPointNames(string name)
		{
			string nameForEnumConstant = EnumHelper.getNameForEnumConstant(TransactionExitPointType.CUSTOM);
			// Skips the constant's name plus the colon, then splits on "|". If the name were
			// CUSTOM (6 characters), "CUSTOM:a|b" would give Substring(7) = "a|b" and then [a, b].
			return StringOperations.parseSeparatedString(name.Substring(nameForEnumConstant.Length + 1), "|");
		}

		private void readAppLevelMonitorFlag(string monitoringPropValue)
		{
			// Resetting to true first means an empty update switches app-level exit-call
			// monitoring back off.
			disableAppLevelExitCallMonitoring = true;
			if (!StringOperations.isEmpty(monitoringPropValue))
			{
				// Only "true" or "false" count, ignoring case and surrounding spaces; any other text
				// keeps the default.
				disableAppLevelExitCallMonitoring = StringOperations.safeParseBoolean(monitoringPropValue, true);
			}
		}

		private void readMonitoringFlags(string monitoringProperty)
		{
			// Cleared first, so a type left out of the new value has its metrics re-enabled.
			disableJDBCMonitoring = false;
			disableWebServiceMonitoring = false;
			disableJMSMonitoring = false;
			disableHTTPMonitoring = false;
			disableRMIMonitoring = false;
			disableThriftMonitoring = false;
			disableWCFMonitoring = false;
			disableCustomMonitoringTypes = CollectionHelper.emptySerializableSet<string>();
			// An empty value leaves these metrics flags cleared and the custom-name set empty.
			if (StringOperations.isEmpty(monitoringProperty))
			{
				return;
			}
			IStringTokenizer stringTokenizer = StringOperations.createStringTokenizer(monitoringProperty, ",");
			while (stringTokenizer.hasMoreTokens())
			{
				string token = stringTokenizer.nextToken().Trim();
				// A failure on one token is caught below and logged, and the loop continues with
				// the next token.
				try
				{
					if (token.StartsWith(CUSTOM_EXIT_INITIAL))
					{
						// A later custom token replaces rather than extends the names from an
						// earlier one.
						IList<string> customExitPointNames = getCustomExitPointNames(token);
						ADHashSet<string> customNames = new ADHashSet<string>(customExitPointNames.Count);
						foreach (string item in customExitPointNames)
						{
							customNames.add(item);
						}
						disableCustomMonitoringTypes = customNames;
						logger.Info($"Custom Exit call Monitoring disabled for {disableCustomMonitoringTypes}");
					}
					else
					{
						token = StringOperations.toUppercaseEnglishLocale(token);
						// Both web-service spellings become the WEB_SERVICE constant's name, so
						// "webservice", "web-service" and the enum name itself all set the same
						// flag.
						if (token.Equals("WEBSERVICE") || token.Equals("WEB-SERVICE"))
						{
							token = EnumHelper.getNameForEnumConstant(TransactionExitPointType.WEB_SERVICE);
						}
						TransactionExitPointType? exitPointFromToken = getExitPointFromToken(token);
						// As in readCorrelationFlags, the log line reads .Value before HasValue is
						// checked.
						logger.Info($"{EnumHelper.getName(exitPointFromToken.Value)} exit call Monitoring is disabled,no average data will be reported for calls");
						if (exitPointFromToken.HasValue)
						{
							switch (exitPointFromToken.GetValueOrDefault())
							{
								// Naming any member of a group disables the whole group, e.g.
								// "ADODOTNET" also turns off JDBC metrics.
								case TransactionExitPointType.JDBC:
								case TransactionExitPointType.ADODOTNET:
									disableJDBCMonitoring = true;
									break;
								case TransactionExitPointType.WEB_SERVICE:
									disableWebServiceMonitoring = true;
									break;
								case TransactionExitPointType.JMS:
								case TransactionExitPointType.DOTNETMessaging:
								case TransactionExitPointType.MSMQ:
									disableJMSMonitoring = true;
									break;
								case TransactionExitPointType.HTTP:
									disableHTTPMonitoring = true;
									break;
								case TransactionExitPointType.RMI:
								case TransactionExitPointType.DOTNETRemoting:
									disableRMIMonitoring = true;
									break;
								case TransactionExitPointType.THRIFT:
									disableThriftMonitoring = true;
									break;
								case TransactionExitPointType.WCF:
									disableWCFMonitoring = true;
									break;
								// Types without a metrics group in this switch are logged and
								// ignored.
								default:
									logger.Info("Invalid configuration specified for exit call monitoring flag " + token);
									break;
							}
						}
						else
						{
							logger.Info("Invalid configuration specified for exit call monitoring flag " + token);
						}
					}
				}
				catch (global::System.Exception)
				{
					logger.Warn("Invalid configuration specified for exit call monitoring flag " + token);
				}
			}
		}

		private void readSnapshotFlags(string snapshotProperty)
		{
			// Cleared first, including the all-custom field, so the new value fully decides which
			// snapshots are excluded.
			disableJDBCSnapshots = false;
			disableWebServiceSnapshots = false;
			disableJMSSnapshots = false;
			disableHTTPSnapshots = false;
			disableRMISnapshots = false;
			disableThriftSnapshots = false;
			disableWCFSnapshots = false;
			disableCustomSnapshotsField = false;
			disableCustomSnapshotsTypes = CollectionHelper.emptySerializableSet<string>();
			// An empty value leaves snapshots enabled for every type here.
			if (StringOperations.isEmpty(snapshotProperty))
			{
				return;
			}
			IStringTokenizer stringTokenizer = StringOperations.createStringTokenizer(snapshotProperty, ",");
			while (stringTokenizer.hasMoreTokens())
			{
				string token = stringTokenizer.nextToken().Trim();
				try
				{
					if (token.StartsWith(CUSTOM_EXIT_INITIAL))
					{
						// Custom names keep their case and replace any set built from an earlier
						// custom token in the same value.
						IList<string> customExitPointNames = getCustomExitPointNames(token);
						ADHashSet<string> customNames = new ADHashSet<string>(customExitPointNames.Count);
						foreach (string item in customExitPointNames)
						{
							customNames.add(item);
						}
						disableCustomSnapshotsTypes = customNames;
						logger.Info($"Custom Exit call Snapshots disabled for {disableCustomSnapshotsTypes}");
					}
					else
					{
						token = StringOperations.toUppercaseEnglishLocale(token);
						// Same web-service aliasing as readMonitoringFlags.
						if (token.Equals("WEBSERVICE") || token.Equals("WEB-SERVICE"))
						{
							token = EnumHelper.getNameForEnumConstant(TransactionExitPointType.WEB_SERVICE);
						}
						// A token matching no type ends in the catch through the .Value read on
						// the next line.
						TransactionExitPointType? exitPointFromToken = getExitPointFromToken(token);
						logger.Info($"No {EnumHelper.getName(exitPointFromToken.Value)} exit calls will be reported in snapshots");
						if (exitPointFromToken.HasValue)
						{
							switch (exitPointFromToken.GetValueOrDefault())
							{
								case TransactionExitPointType.JDBC:
								case TransactionExitPointType.ADODOTNET:
									disableJDBCSnapshots = true;
									break;
								case TransactionExitPointType.WEB_SERVICE:
									disableWebServiceSnapshots = true;
									break;
								case TransactionExitPointType.JMS:
								case TransactionExitPointType.DOTNETMessaging:
								case TransactionExitPointType.MSMQ:
									disableJMSSnapshots = true;
									break;
								case TransactionExitPointType.HTTP:
									disableHTTPSnapshots = true;
									break;
								case TransactionExitPointType.RMI:
								case TransactionExitPointType.DOTNETRemoting:
									disableRMISnapshots = true;
									break;
								case TransactionExitPointType.THRIFT:
									disableThriftSnapshots = true;
									break;
								case TransactionExitPointType.WCF:
									disableWCFSnapshots = true;
									break;
								// Bare CUSTOM excludes snapshots for all custom names, in addition
								// to any names in the parsed set.
								case TransactionExitPointType.CUSTOM:
									disableCustomSnapshotsField = true;
									break;
								// MQ has no snapshot flag, so naming it lands here and is logged
								// as invalid.
								default:
									logger.Info("Invalid configuration specified for exit call snapshots flag " + token);
									break;
							}
						}
						else
						{
							logger.Info("Invalid configuration specified for exit call snapshots flag " + token);
						}
					}
				}
				catch (global::System.Exception)
				{
					logger.Warn("Invalid configuration specified for exit call snapshots flag " + token);
				}
			}
		}
	}
}
