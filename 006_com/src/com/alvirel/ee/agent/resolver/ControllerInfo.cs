/*
 * Holds the settings needed to reach a controller: host, port, SSL flag, trust keystore, secure
 * credential store, client-auth key store and trust manager validation mode, all kept in readonly
 * fields. Construction rejects only a null host and a port outside 1..65535. The nested
 * ControllerInfoMemento builds a ControllerInfo from raw strings. It fills every missing field
 * with a filler value so construction succeeds, and records for each field whether the input
 * really supplied it. Mementos from different sources are combined by merge: each field keeps the
 * primary's value when valid there and otherwise takes the secondary's, and the result is rebuilt
 * through the same constructor so its validity marks are recomputed. A caller gets a
 * ControllerInfo out of a memento only once host and port are both marked valid.
 */
using System;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.@object;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.resolver
{
	/// <summary>
	/// Contains basic controller location info along with its SSL, keystore and credential store settings.
	/// </summary>
	public class ControllerInfo
	{
		/// <summary>
		/// Matched by substring in isSaaS, so any host name that contains this text, including one
		/// with extra labels before or after it, counts as SaaS.
		/// </summary>
		public const string SAAS_CONTROLLER_NAME = "saas.controller.example";
		/// <summary>
		/// Returned by getResolvedKeystoreFileName and shown with a DEFAULT: prefix in ToString
		/// whenever no keystore file name is set.
		/// </summary>
		public const string DEFAULT_KEYSTORE_FILE_NAME = "cacerts.jks";

		private readonly string controllerHostName;
		private readonly int controllerPort;
		/// <summary>
		/// Null means the SSL setting is unknown; isSslEnabled treats that as false while ToString
		/// prints unknown.
		/// </summary>
		private readonly com.alvirel.ee.util.csspecific.mutable.ADBoolean sslEnabled;
		private readonly bool useEncryptedCredentials;
		/// <summary>
		/// Null means unknown; isSslClientAuthEnabled treats that as false, but
		/// hasSslClientAuthInfo only needs the reference to be non-null, whatever its value.
		/// </summary>
		private readonly com.alvirel.ee.util.csspecific.mutable.ADBoolean useSslClientAuth;
		private readonly string keystoreFileName;
		private readonly string keystorePassword;
		private readonly string credentialStoreFilename;
		private readonly string credentialStorePassword;
		private readonly string credentialStoreFormat;
		private readonly string asymmetricKeysStoreFilename;
		private readonly string asymmetricKeysStorePassword;
		private readonly string asymmetricKeyPassword;
		private readonly string asymmetricKeyAlias;
		/// <summary>
		/// Nullable; a memento stores UNSPECIFIED when this is missing. It takes no part in Equals
		/// or GetHashCode.
		/// </summary>
		private readonly TrustManagerShouldDoDefaultValidation? validation;

		/// <summary>
		/// Wraps the plain bool in an ADBoolean, so the SSL setting is always known; everything
		/// else is left unset by the next overload.
		/// </summary>
		public ControllerInfo(string controllerHostName, int controllerPort, bool sslEnabled) : this(controllerHostName, controllerPort, new ADBoolean(sslEnabled))
		{
		}

		/// <summary>
		/// Leaves every keystore, credential and client-auth setting null, encrypted credentials
		/// off and validation UNSPECIFIED.
		/// </summary>
		public ControllerInfo(string controllerHostName, int controllerPort, ADBoolean sslEnabled) : this(controllerHostName, controllerPort, sslEnabled, null, null, false, null, null, null, null, null, null, null, null, TrustManagerShouldDoDefaultValidation.UNSPECIFIED)
		{
		}

		/// <summary>
		/// Same as the full constructor with credentialStoreFormat passed as null.
		/// </summary>
		public ControllerInfo(string controllerHostName, int controllerPort, ADBoolean sslEnabled, string keystoreFileName, string keystorePassword, bool useEncryptedCredentials, string credentialStoreFilename, string credentialStorePassword, ADBoolean useSslClientAuth, string asymmetricKeysStoreFilename, string asymmetricKeysStorePassword, string asymmetricKeyPassword, string asymmetricKeyAlias, TrustManagerShouldDoDefaultValidation? validation) : this(controllerHostName, controllerPort, sslEnabled, keystoreFileName, keystorePassword, useEncryptedCredentials, credentialStoreFilename, credentialStorePassword, null, useSslClientAuth, asymmetricKeysStoreFilename, asymmetricKeysStorePassword, asymmetricKeyPassword, asymmetricKeyAlias, validation)
		{
		}

		public ControllerInfo(string controllerHostName, int controllerPort, ADBoolean sslEnabled, string keystoreFileName, string keystorePassword, bool useEncryptedCredentials, string credentialStoreFilename, string credentialStorePassword, string credentialStoreFormat, ADBoolean useSslClientAuth, string asymmetricKeysStoreFilename, string asymmetricKeysStorePassword, string asymmetricKeyPassword, string asymmetricKeyAlias, TrustManagerShouldDoDefaultValidation? validation)
		{
			// Only null is rejected; an empty host passes, which lets the memento build an info
			// for a missing host.
			if (controllerHostName == null)
			{
				throw new System.NullReferenceException("controller host name is null");
			}
			// Port 0, negative values and anything above 65535 fail; the memento substitutes 1 for
			// a missing port so it passes this check.
			if (controllerPort < 1 || controllerPort > 65535)
			{
				throw new System.ArgumentException("controller port is out of valid range: " + controllerPort);
			}
			this.controllerHostName = controllerHostName;
			this.controllerPort = controllerPort;
			this.sslEnabled = sslEnabled;
			this.keystoreFileName = keystoreFileName;
			this.keystorePassword = keystorePassword;
			this.useEncryptedCredentials = useEncryptedCredentials;
			this.credentialStoreFilename = credentialStoreFilename;
			this.credentialStorePassword = credentialStorePassword;
			this.credentialStoreFormat = credentialStoreFormat;
			this.useSslClientAuth = useSslClientAuth;
			this.asymmetricKeysStoreFilename = asymmetricKeysStoreFilename;
			this.asymmetricKeysStorePassword = asymmetricKeysStorePassword;
			this.asymmetricKeyPassword = asymmetricKeyPassword;
			this.asymmetricKeyAlias = asymmetricKeyAlias;
			this.validation = validation;
		}

		/// <summary>
		/// True only when both the trust keystore file name and its password are non-empty. When
		/// this is false, getResolvedKeystoreFileName can still supply the default file name.
		/// </summary>
		public virtual bool hasTrustStoreInfo()
		{
			return StringOperations.isNotEmpty(keystoreFileName) && StringOperations.isNotEmpty(keystorePassword);
		}

		/// <summary>
		/// The client-auth flag need only be present, whether true or false, together with the key
		/// store file, store password and key password; the alias is not required.
		/// </summary>
		public virtual bool hasSslClientAuthInfo()
		{
			return useSslClientAuth != null && StringOperations.isNotEmpty(asymmetricKeysStoreFilename) && StringOperations.isNotEmpty(asymmetricKeysStorePassword) && StringOperations.isNotEmpty(asymmetricKeyPassword);
		}

		/// <summary>
		/// For string input: the port goes through parseControllerPort and then the range check,
		/// and the SSL text through ADBoolean.parse, whose result may leave the setting null.
		/// </summary>
		public ControllerInfo(string controllerHostName, string controllerPort, string sslEnabled) : this(controllerHostName, parseControllerPort(controllerPort), ADBoolean.parse(sslEnabled))
		{
		}

		/// <summary>
		/// Parses the controller port.
		/// </summary>
		/// <param name="controllerPort"> string form of the port </param>
		/// <returns> the numeric port </returns>
		/// <exception cref="ArgumentException"> if the port is not a number </exception>
		private static int parseControllerPort(string controllerPort)
		{
			// Convert.ToInt32 returns 0 for a null string, which the range check of the main
			// constructor then rejects. Text such as "abc" raises FormatException, which is
			// rethrown below as ArgumentException.
			try
			{
				return Convert.ToInt32(controllerPort);
			}
			catch (System.FormatException)
			{
				throw new System.ArgumentException("controller port is not an integer value: " + controllerPort);
			}
		}

		public virtual string getControllerHostName()
		{
			return controllerHostName;
		}

		public virtual int getControllerPort()
		{
			return controllerPort;
		}

		/// <summary>
		/// May return null when the setting is unknown; isSslEnabled gives the plain bool answer.
		/// </summary>
		public virtual ADBoolean getSslEnabled()
		{
			return sslEnabled;
		}

		/// <summary>
		/// An unknown (null) setting counts as disabled.
		/// </summary>
		public virtual bool isSslEnabled()
		{
			return sslEnabled != null && sslEnabled.get();
		}

		public virtual bool getUseEncryptedCredentials()
		{
			return useEncryptedCredentials;
		}

		/// <summary>
		/// May return null when the setting is unknown.
		/// </summary>
		public virtual ADBoolean getUseSslClientAuth()
		{
			return useSslClientAuth;
		}

		/// <summary>
		/// An unknown setting counts as disabled, unlike hasSslClientAuthInfo, which accepts an
		/// explicit false.
		/// </summary>
		public virtual bool isSslClientAuthEnabled()
		{
			return useSslClientAuth != null && useSslClientAuth.get();
		}

		/// <summary>
		/// Null ADBoolean settings print as unknown, and an empty keystore name prints as the
		/// default file; every other field, passwords included, is printed exactly as stored.
		/// </summary>
		public override string ToString()
		{
			return "ControllerInfo:: host:[" + controllerHostName + "] port:[" + controllerPort + "] sslEnabled:[" + (sslEnabled != null ? sslEnabled.ToString() : "unknown") + "] keystoreFile:[" + (StringOperations.isNotEmpty(keystoreFileName) ? keystoreFileName : "DEFAULT:" + DEFAULT_KEYSTORE_FILE_NAME) + "] use-encrypted-credentials:[" + useEncryptedCredentials + "] secureCredentialStoreFileName:[" + credentialStoreFilename + "] secureCredentialStorePassword:[" + credentialStorePassword + "] secureCredentialStoreFormat:[" + credentialStoreFormat + "] use-ssl-client-auth:[" + (useSslClientAuth != null ? useSslClientAuth.ToString() : "unknown") + "] asymmetricKeysStoreFilename:[" + asymmetricKeysStoreFilename + "] asymmetricKeysStorePassword:[" + asymmetricKeysStorePassword + "] asymmetricKeyPassword:[" + asymmetricKeyPassword + "] asymmetricKeyAlias:[" + asymmetricKeyAlias + "] validation:[" + validation + "]";
		}

		/// <summary>
		/// Compares every field except validation through ObjectComparisonUtils, so two instances
		/// that differ only in trust manager validation are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == this)
			{
				return true;
			}
			if (obj is ControllerInfo)
			{
				ControllerInfo that = (ControllerInfo)obj;
				return ObjectComparisonUtils.compareEquals(controllerHostName, that.controllerHostName) && controllerPort == that.controllerPort && ObjectComparisonUtils.compareEquals(sslEnabled, that.sslEnabled) && ObjectComparisonUtils.compareEquals(keystoreFileName, that.keystoreFileName) && ObjectComparisonUtils.compareEquals(keystorePassword, that.keystorePassword) && useEncryptedCredentials == that.useEncryptedCredentials && ObjectComparisonUtils.compareEquals(credentialStoreFilename, that.credentialStoreFilename) && ObjectComparisonUtils.compareEquals(credentialStorePassword, that.credentialStorePassword) && ObjectComparisonUtils.compareEquals(credentialStoreFormat, that.credentialStoreFormat) && ObjectComparisonUtils.compareEquals(useSslClientAuth, that.useSslClientAuth) && ObjectComparisonUtils.compareEquals(asymmetricKeysStoreFilename, that.asymmetricKeysStoreFilename) && ObjectComparisonUtils.compareEquals(asymmetricKeysStorePassword, that.asymmetricKeysStorePassword) && ObjectComparisonUtils.compareEquals(asymmetricKeyPassword, that.asymmetricKeyPassword) && ObjectComparisonUtils.compareEquals(asymmetricKeyAlias, that.asymmetricKeyAlias);
			}
			return false;
		}

		/// <summary>
		/// Combines the same fields as Equals in a fixed order, multiplying the running value by 37
		/// before each one, so instances equal under Equals share a hash. A null field adds 0 and
		/// the bool adds 1 or 0; e.g. after the seed 17, host hash h gives 629 + h.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = 17;
			hashCode = 37 * hashCode + (controllerHostName != null ? controllerHostName.GetHashCode() : 0);
			hashCode = 37 * hashCode + controllerPort;
			hashCode = 37 * hashCode + (sslEnabled != null ? sslEnabled.GetHashCode() : 0);
			hashCode = 37 * hashCode + (keystoreFileName != null ? keystoreFileName.GetHashCode() : 0);
			hashCode = 37 * hashCode + (keystorePassword != null ? keystorePassword.GetHashCode() : 0);
			hashCode = 37 * hashCode + (useEncryptedCredentials ? 1 : 0);
			hashCode = 37 * hashCode + (credentialStoreFilename != null ? credentialStoreFilename.GetHashCode() : 0);
			hashCode = 37 * hashCode + (credentialStorePassword != null ? credentialStorePassword.GetHashCode() : 0);
			hashCode = 37 * hashCode + (credentialStoreFormat != null ? credentialStoreFormat.GetHashCode() : 0);
			hashCode = 37 * hashCode + (useSslClientAuth != null ? useSslClientAuth.GetHashCode() : 0);
			hashCode = 37 * hashCode + (asymmetricKeysStoreFilename != null ? asymmetricKeysStoreFilename.GetHashCode() : 0);
			hashCode = 37 * hashCode + (asymmetricKeysStorePassword != null ? asymmetricKeysStorePassword.GetHashCode() : 0);
			hashCode = 37 * hashCode + (asymmetricKeyPassword != null ? asymmetricKeyPassword.GetHashCode() : 0);
			hashCode = 37 * hashCode + (asymmetricKeyAlias != null ? asymmetricKeyAlias.GetHashCode() : 0);
			return hashCode;
		}

		/// <summary>
		/// Private, yet read by ControllerInfoMemento.merge, which can reach it because it is a
		/// nested class.
		/// </summary>
		private string getKeystoreFileName()
		{
			return keystoreFileName;
		}

		/// <summary>
		/// Falls back to cacerts.jks when no file name is set; e.g. "" resolves to cacerts.jks,
		/// while "my.jks" is returned unchanged.
		/// </summary>
		public virtual string getResolvedKeystoreFileName()
		{
			if (StringOperations.isEmpty(keystoreFileName))
			{
				return DEFAULT_KEYSTORE_FILE_NAME;
			}
			return keystoreFileName;
		}

		public virtual string getCredentialStoreFilename()
		{
			return credentialStoreFilename;
		}

		public virtual string getCredentialStorePassword()
		{
			return credentialStorePassword;
		}

		public virtual string getCredentialStoreFormat()
		{
			return credentialStoreFormat;
		}

		public virtual string getAsymmetricKeysStoreFilename()
		{
			return asymmetricKeysStoreFilename;
		}
		public virtual string getAsymmetricKeysStorePassword()
		{
			return asymmetricKeysStorePassword;
		}
		public virtual string getAsymmetricKeyPassword()
		{
			return asymmetricKeyPassword;
		}

		public virtual string getAsymmetricKeyAlias()
		{
			return asymmetricKeyAlias;
		}

		public virtual string getKeystorePassword()
		{
			return keystorePassword;
		}

		/// <summary>
		/// A substring test, not an exact match: any host containing the SaaS name returns true.
		/// </summary>
		public virtual bool isSaaS()
		{
			return controllerHostName != null && controllerHostName.Contains(SAAS_CONTROLLER_NAME);
		}

		public virtual TrustManagerShouldDoDefaultValidation? getValidation()
		{
			return validation;
		}

		/// <summary>
		/// Contains a ControllerInfo and validity markers for each component.
		/// 
		/// This class can validate or invalidate each field individually and can provide the full ControllerInfo
		/// only if all fields are validated.
		/// 
		/// Provides a static merge method that takes two of these Mementos and potentially fully resolved Mementos.
		/// A valid field in memento1 will be merged with an invalid field in memento2 such that all valid fields in
		/// first memento and any info a potentially valid field in the other memento that is still invalid
		/// in memento1 will become valid in the returned memento.
		/// 
		/// This mechanism allows ordered merging of ControllerInfo with a valid field taking ultimate precedence regardless of any ordering.
		/// </summary>
		public class ControllerInfoMemento
		{
			/// <summary>
			/// Only host, port and SSL flag are given, so every other field, validation included,
			/// starts out marked invalid.
			/// </summary>
			public ControllerInfoMemento(string controllerHostName, string controllerPort, string sslEnabled) : this(controllerHostName, controllerPort, sslEnabled, null, null, null, null, null, null, null, null, null, null, null, TrustManagerShouldDoDefaultValidation.UNSPECIFIED)
			{
			}

			/// <summary>
			/// This overload takes the validation argument and forwards it as given, so the
			/// trust manager validation field is marked invalid only when it is null or
			/// UNSPECIFIED.
			/// </summary>
			public ControllerInfoMemento(string controllerHostName, string controllerPort, string sslEnabled, string keystoreFileName, string keystorePassword, string useEncryptedCredentials, string credentialStoreFilename, string credentialStorePassword, string useSslClientAuth, string asymmetricKeysStoreFilename, string asymmetricKeysStorePassword, string asymmetricKeyPassword, string asymmetricKeyAlias, TrustManagerShouldDoDefaultValidation? validation) : this(controllerHostName, controllerPort, sslEnabled, keystoreFileName, keystorePassword, useEncryptedCredentials, credentialStoreFilename, credentialStorePassword, null, useSslClientAuth, asymmetricKeysStoreFilename, asymmetricKeysStorePassword, asymmetricKeyPassword, asymmetricKeyAlias, validation)
			{
			}

			/// <summary>
			/// Indexes the slots of controllerInfoValidFields, and its member count sets the array
			/// size. The constructor loop and isFullyResolved walk all members, while the
			/// constructor checks and merge handle each member by name.
			/// </summary>
			private enum ValidField
			{
				CONTROLLER_HOST = 0, CONTROLLER_PORT = 1, SSL_ENABLED = 2, KEYSTORE_FILENAME = 3, KEYSTORE_PASSWORD = 4, USE_ENCRYPTED_CREDENTIALS = 5, SECURE_CREDENTIAL_STORE_NAME = 6, SECURE_CREDENTIAL_PASSWORD = 7, SECURE_CREDENTIAL_FORMAT = 8, USE_SSL_CLIENT_AUTH = 9, ASYMMETRIC_KEYS_STORE_NAME = 10, ASYMMETRIC_KEYS_STORE_PASSWORD = 11, ASYMMETRIC_KEY_PASSWORD = 12, ASYMMETRIC_KEY_ALIAS = 13, TRUST_MANAGER_VALIDATION = 14
			}

			/// <summary>
			/// One slot per ValidField: a slot is valid while it holds the value
			/// EnumHelper.getOrdinal gives for its field, and invalid once set to -1.
			/// </summary>
			private readonly int[] controllerInfoValidFields = new int[com.alvirel.ee.util.enums.EnumHelper.getValuesCount(typeof(com.alvirel.ee.agent.resolver.ControllerInfo.ControllerInfoMemento.ValidField))];

			/// <summary>
			/// Built in every case, even with fields missing; the validity slots record which of
			/// its values came from real input.
			/// </summary>
			internal ControllerInfo controllerInfo;

			/// <summary>
			/// Every slot is first marked valid; then each missing field is marked invalid and
			/// given a filler value so the ControllerInfo constructor accepts it. The per-field
			/// checks are independent, so their order does not change the outcome.
			/// </summary>
			public ControllerInfoMemento(string controllerHostName, string controllerPort, string sslEnabled, string keystoreFileName, string keystorePassword, string useEncryptedCredentials, string credentialStoreFilename, string credentialStorePassword, string credentialStoreFormat, string useSslClientAuth, string asymmetricKeysStoreFilename, string asymmetricKeysStorePassword, string asymmetricKeyPassword, string asymmetricKeyAlias, TrustManagerShouldDoDefaultValidation? validation)
			{
				// The checks below only ever flip slots to -1, so every field they do not flag
				// stays valid.
				foreach (ValidField value in com.alvirel.ee.util.enums.EnumHelper.getValues<ValidField>(typeof(com.alvirel.ee.agent.resolver.ControllerInfo.ControllerInfoMemento.ValidField)))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)value)] = com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)value);
				}
				if (StringOperations.isEmpty(controllerHostName))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.CONTROLLER_HOST)] = -1;
					controllerHostName = ""; // stubbed in just so that constructor succeeds. None of these are ever allowed to return from this function as a controller info. However, we need the capability of a controller cache to use this class
				}
				// "-1" also counts as missing, and the filler "1" lies in 1..65535. A non-numeric
				// port such as "abc" is still marked valid here and makes parseControllerPort
				// throw ArgumentException at construction; "0" likewise passes here and then fails
				// the range check.
				if (StringOperations.isEmpty(controllerPort) || controllerPort.Equals("-1"))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.CONTROLLER_PORT)] = -1;
					controllerPort = "1";
				}
				if (StringOperations.isEmpty(keystoreFileName))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.KEYSTORE_FILENAME)] = -1;
					keystoreFileName = "";
				}
				// Only null and "" count as missing here, tested directly rather than through
				// StringOperations.isEmpty.
				if (keystorePassword == null || keystorePassword.Equals(""))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.KEYSTORE_PASSWORD)] = -1;
					keystorePassword = "";
				}
				// Validity depends only on whether text is present, not on whether it parses; the
				// value itself is read with StringOperations.safeParseBoolean, given false as its
				// second argument, when the info is built.
				if (StringOperations.isEmpty(useEncryptedCredentials))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.USE_ENCRYPTED_CREDENTIALS)] = -1;
					useEncryptedCredentials = "";
				}
				if (StringOperations.isEmpty(credentialStoreFilename))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.SECURE_CREDENTIAL_STORE_NAME)] = -1;
					credentialStoreFilename = "";
				}
				if (StringOperations.isEmpty(credentialStorePassword))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.SECURE_CREDENTIAL_PASSWORD)] = -1;
					credentialStorePassword = "";
				}
				// The format is not needed by isSecureCredentialInfoResolved, but it still counts
				// toward isFullyResolved.
				if (StringOperations.isEmpty(credentialStoreFormat))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.SECURE_CREDENTIAL_FORMAT)] = -1;
					credentialStoreFormat = "";
				}
				// Marked invalid when the text does not parse to an ADBoolean; the filler "" is
				// passed to ADBoolean.parse again when the info is built.
				if (ADBoolean.parse(useSslClientAuth) == null)
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.USE_SSL_CLIENT_AUTH)] = -1;
					useSslClientAuth = "";
				}
				if (StringOperations.isEmpty(asymmetricKeysStoreFilename))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.ASYMMETRIC_KEYS_STORE_NAME)] = -1;
					asymmetricKeysStoreFilename = "";
				}
				if (StringOperations.isEmpty(asymmetricKeysStorePassword))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.ASYMMETRIC_KEYS_STORE_PASSWORD)] = -1;
					asymmetricKeysStorePassword = "";
				}
				if (StringOperations.isEmpty(asymmetricKeyPassword))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.ASYMMETRIC_KEY_PASSWORD)] = -1;
					asymmetricKeyPassword = "";
				}
				if (StringOperations.isEmpty(asymmetricKeyAlias))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.ASYMMETRIC_KEY_ALIAS)] = -1;
					asymmetricKeyAlias = "";
				}
				// Same rule as the client-auth flag: text that ADBoolean.parse cannot turn into a
				// value marks SSL invalid.
				if (ADBoolean.parse(sslEnabled) == null)
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.SSL_ENABLED)] = -1;
					sslEnabled = "";
				}
				// Null and UNSPECIFIED both count as missing, and null is replaced by UNSPECIFIED.
				if (!validation.HasValue || (validation.Value == TrustManagerShouldDoDefaultValidation.UNSPECIFIED))
				{
					controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)ValidField.TRUST_MANAGER_VALIDATION)] = -1;
					validation = TrustManagerShouldDoDefaultValidation.UNSPECIFIED;
				}

				// By now host and port satisfy the ControllerInfo constructor, except when the
				// caller gave a non-numeric or out-of-range port, which still throws
				// ArgumentException from here.
				controllerInfo = new ControllerInfo(controllerHostName, parseControllerPort(controllerPort), ADBoolean.parse(sslEnabled), keystoreFileName, keystorePassword, StringOperations.safeParseBoolean(useEncryptedCredentials, false), credentialStoreFilename, credentialStorePassword, credentialStoreFormat, ADBoolean.parse(useSslClientAuth), asymmetricKeysStoreFilename, asymmetricKeysStorePassword, asymmetricKeyPassword, asymmetricKeyAlias, validation);
			}

			/// <summary>
			/// Returns the built info as soon as host and port are valid, even if other fields hold
			/// fillers; isFullyResolved and the narrower checks tell whether the rest came from
			/// real input. Returns null otherwise.
			/// </summary>
			public virtual ControllerInfo getControllerInfo()
			{
				if (isPrimitiveInfoResolved())
				{
					return controllerInfo;
				}
				return null;
			}

			/// <summary>
			/// True only when all fifteen slots are valid. A memento from the three-string
			/// constructor never is, because its validation is UNSPECIFIED.
			/// </summary>
			public virtual bool isFullyResolved()
			{
				foreach (ValidField validField in com.alvirel.ee.util.enums.EnumHelper.getValues<ValidField>(typeof(com.alvirel.ee.agent.resolver.ControllerInfo.ControllerInfoMemento.ValidField)))
				{
					if (controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)validField)] != com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)validField))
					{
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// Host and port are the two fields getControllerInfo requires.
			/// </summary>
			public virtual bool isPrimitiveInfoResolved()
			{
				return isValid(ValidField.CONTROLLER_HOST) && isValid(ValidField.CONTROLLER_PORT);
			}

			/// <summary>
			/// Resolved when the encrypted-credentials flag is missing, or is present but false, or
			/// is true with both store name and password valid. E.g. flag "true" with a store name
			/// set and no password gives false. The format is not required.
			/// </summary>
			public virtual bool isSecureCredentialInfoResolved()
			{
				return !isValid(ValidField.USE_ENCRYPTED_CREDENTIALS) || !controllerInfo.getUseEncryptedCredentials() || (isValid(ValidField.SECURE_CREDENTIAL_STORE_NAME) && isValid(ValidField.SECURE_CREDENTIAL_PASSWORD));
			}

			/// <summary>
			/// Resolved when the client-auth flag is missing or not true, or when it is true, SSL
			/// is enabled, and the key store name, store password and key password are all valid;
			/// the alias is not required. Client auth on with SSL unknown or off gives false.
			/// </summary>
			public virtual bool isSslClientAuthInfoResolved()
			{
				return !isValid(ValidField.USE_SSL_CLIENT_AUTH) || !controllerInfo.isSslClientAuthEnabled() || (controllerInfo.isSslEnabled() && isValid(ValidField.ASYMMETRIC_KEYS_STORE_NAME) && isValid(ValidField.ASYMMETRIC_KEYS_STORE_PASSWORD) && isValid(ValidField.ASYMMETRIC_KEY_PASSWORD));
			}

			/// <summary>
			/// Every caller passes a non-null field, so reading .Value does not throw.
			/// </summary>
			private bool isValid(ValidField? field)
			{
				return controllerInfoValidFields[com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)field.Value)] == com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)field.Value);
			}

			/// <summary>
			/// Builds a new memento field by field: the primary's value when valid there, otherwise
			/// the secondary's when valid there, otherwise a filler. E.g. primary host "a" with
			/// port "-1" and secondary host "b" with port 443 give host "a" and port 443, both
			/// valid.
			/// </summary>
			public static ControllerInfoMemento merge(ControllerInfoMemento primary, ControllerInfoMemento secondary)
			{
				// With no primary, the secondary itself is returned, not a copy, and it may be
				// null.
				if (primary == null)
				{
					return secondary;
				}

				// First pass: each field valid in the primary is copied; invalid ones get "", null
				// for the two ADBoolean texts, or UNSPECIFIED for validation.
				string controllerHostNameToUse = primary.isValid(ValidField.CONTROLLER_HOST) ? primary.controllerInfo.getControllerHostName() : "";
				// The port round-trips through text, e.g. 8090 becomes "8090" and is parsed back
				// by the constructor.
				string controllerPortToUse = primary.isValid(ValidField.CONTROLLER_PORT) ? Convert.ToString(primary.controllerInfo.getControllerPort()) : "";
				string sslEnabledToUse = primary.isValid(ValidField.SSL_ENABLED) ? ADBoolean.ToString(primary.controllerInfo.getSslEnabled()) : null;
				string keystoreFilenameToUse = primary.isValid(ValidField.KEYSTORE_FILENAME) ? primary.controllerInfo.getKeystoreFileName() : "";
				string keystorePasswordToUse = primary.isValid(ValidField.KEYSTORE_PASSWORD) ? primary.controllerInfo.getKeystorePassword() : "";
				// Convert.ToString of a bool gives "True" or "False", which the constructor reads
				// again through safeParseBoolean.
				string useEncryptedCredentialsToUse = primary.isValid(ValidField.USE_ENCRYPTED_CREDENTIALS) ? Convert.ToString(primary.controllerInfo.getUseEncryptedCredentials()) : "";
				string credentialStoreNameToUse = primary.isValid(ValidField.SECURE_CREDENTIAL_STORE_NAME) ? primary.controllerInfo.getCredentialStoreFilename() : "";
				string credentialStorePasswordToUse = primary.isValid(ValidField.SECURE_CREDENTIAL_PASSWORD) ? primary.controllerInfo.getCredentialStorePassword() : "";
				string credentialStoreFormatToUse = primary.isValid(ValidField.SECURE_CREDENTIAL_FORMAT) ? primary.controllerInfo.getCredentialStoreFormat() : "";
				string useSslClientAuthToUse = primary.isValid(ValidField.USE_SSL_CLIENT_AUTH) ? ADBoolean.ToString(primary.controllerInfo.getUseSslClientAuth()) : null;
				string asymmetricKeysStoreNameToUse = primary.isValid(ValidField.ASYMMETRIC_KEYS_STORE_NAME) ? primary.controllerInfo.getAsymmetricKeysStoreFilename() : "";
				string asymmetricKeysStorePasswordToUse = primary.isValid(ValidField.ASYMMETRIC_KEYS_STORE_PASSWORD) ? primary.controllerInfo.getAsymmetricKeysStorePassword() : "";
				string asymmetricKeyPasswordToUse = primary.isValid(ValidField.ASYMMETRIC_KEY_PASSWORD) ? primary.controllerInfo.getAsymmetricKeyPassword() : "";
				string asymmetricKeyAliasToUse = primary.isValid(ValidField.ASYMMETRIC_KEY_ALIAS) ? primary.controllerInfo.getAsymmetricKeyAlias() : "";
				TrustManagerShouldDoDefaultValidation? validationToUse = primary.isValid(ValidField.TRUST_MANAGER_VALIDATION) ? primary.controllerInfo.getValidation() : TrustManagerShouldDoDefaultValidation.UNSPECIFIED;

				// Second pass: fields still invalid in the primary are taken from the secondary
				// when valid there. Each test checks the primary first, so the secondary is
				// dereferenced only for fields the primary lacks; a null secondary therefore
				// throws only when the primary is not fully resolved.
				if (!primary.isValid(ValidField.CONTROLLER_HOST) && secondary.isValid(ValidField.CONTROLLER_HOST))
				{
					controllerHostNameToUse = secondary.controllerInfo.getControllerHostName();
				}
				if (!primary.isValid(ValidField.CONTROLLER_PORT) && secondary.isValid(ValidField.CONTROLLER_PORT))
				{
					controllerPortToUse = Convert.ToString(secondary.controllerInfo.getControllerPort());
				}
				if (!primary.isValid(ValidField.SSL_ENABLED) && secondary.isValid(ValidField.SSL_ENABLED))
				{
					sslEnabledToUse = ADBoolean.ToString(secondary.controllerInfo.getSslEnabled());
				}
				if (!primary.isValid(ValidField.KEYSTORE_FILENAME) && secondary.isValid(ValidField.KEYSTORE_FILENAME))
				{
					keystoreFilenameToUse = secondary.controllerInfo.getKeystoreFileName();
				}
				if (!primary.isValid(ValidField.KEYSTORE_PASSWORD) && secondary.isValid(ValidField.KEYSTORE_PASSWORD))
				{
					keystorePasswordToUse = secondary.controllerInfo.getKeystorePassword();
				}
				if (!primary.isValid(ValidField.USE_ENCRYPTED_CREDENTIALS) && secondary.isValid(ValidField.USE_ENCRYPTED_CREDENTIALS))
				{
					useEncryptedCredentialsToUse = Convert.ToString(secondary.controllerInfo.getUseEncryptedCredentials());
				}
				if (!primary.isValid(ValidField.SECURE_CREDENTIAL_STORE_NAME) && secondary.isValid(ValidField.SECURE_CREDENTIAL_STORE_NAME))
				{
					credentialStoreNameToUse = secondary.controllerInfo.getCredentialStoreFilename();
				}
				if (!primary.isValid(ValidField.SECURE_CREDENTIAL_PASSWORD) && secondary.isValid(ValidField.SECURE_CREDENTIAL_PASSWORD))
				{
					credentialStorePasswordToUse = secondary.controllerInfo.getCredentialStorePassword();
				}
				if (!primary.isValid(ValidField.SECURE_CREDENTIAL_FORMAT) && secondary.isValid(ValidField.SECURE_CREDENTIAL_FORMAT))
				{
					credentialStoreFormatToUse = secondary.controllerInfo.getCredentialStoreFormat();
				}
				if (!primary.isValid(ValidField.USE_SSL_CLIENT_AUTH) && secondary.isValid(ValidField.USE_SSL_CLIENT_AUTH))
				{
					useSslClientAuthToUse = ADBoolean.ToString(secondary.controllerInfo.getUseSslClientAuth());
				}
				if (!primary.isValid(ValidField.ASYMMETRIC_KEYS_STORE_NAME) && secondary.isValid(ValidField.ASYMMETRIC_KEYS_STORE_NAME))
				{
					asymmetricKeysStoreNameToUse = secondary.controllerInfo.getAsymmetricKeysStoreFilename();
				}
				if (!primary.isValid(ValidField.ASYMMETRIC_KEYS_STORE_PASSWORD) && secondary.isValid(ValidField.ASYMMETRIC_KEYS_STORE_PASSWORD))
				{
					asymmetricKeysStorePasswordToUse = secondary.controllerInfo.getAsymmetricKeysStorePassword();
				}
				if (!primary.isValid(ValidField.ASYMMETRIC_KEY_PASSWORD) && secondary.isValid(ValidField.ASYMMETRIC_KEY_PASSWORD))
				{
					asymmetricKeyPasswordToUse = secondary.controllerInfo.getAsymmetricKeyPassword();
				}
				if (!primary.isValid(ValidField.ASYMMETRIC_KEY_ALIAS) && secondary.isValid(ValidField.ASYMMETRIC_KEY_ALIAS))
				{
					asymmetricKeyAliasToUse = secondary.controllerInfo.getAsymmetricKeyAlias();
				}
				if (!primary.isValid(ValidField.TRUST_MANAGER_VALIDATION) && secondary.isValid(ValidField.TRUST_MANAGER_VALIDATION))
				{
					validationToUse = secondary.controllerInfo.getValidation();
				}
				// Rebuilding through the constructor recomputes every validity mark from the
				// merged values instead of copying either input's marks.
				return new ControllerInfoMemento(controllerHostNameToUse, controllerPortToUse, sslEnabledToUse, keystoreFilenameToUse, keystorePasswordToUse, useEncryptedCredentialsToUse, credentialStoreNameToUse, credentialStorePasswordToUse, credentialStoreFormatToUse, useSslClientAuthToUse, asymmetricKeysStoreNameToUse, asymmetricKeysStorePasswordToUse, asymmetricKeyPasswordToUse, asymmetricKeyAliasToUse, validationToUse);
			}

			/// <summary>
			/// Uses a plain ControllerInfo as the fallback. It is wrapped in a memento and merged
			/// under the primary, and the merged info is returned, or null when host or port is
			/// still invalid.
			/// </summary>
			public static ControllerInfo merge(ControllerInfoMemento primary, ControllerInfo secondary)
			{
				// Fields empty in the secondary become invalid in this wrapper, e.g. an empty host
				// or a null keystore password. Its port already lies in 1..65535 and is never
				// "-1", so the port slot is always valid here. A null secondary throws
				// NullReferenceException at this point.
				ControllerInfoMemento secondaryMemento = new ControllerInfoMemento(secondary.getControllerHostName(), Convert.ToString(secondary.getControllerPort()), ADBoolean.ToString(secondary.getSslEnabled()), secondary.getKeystoreFileName(), secondary.getKeystorePassword(), Convert.ToString(secondary.getUseEncryptedCredentials()), secondary.getCredentialStoreFilename(), secondary.getCredentialStorePassword(), secondary.getCredentialStoreFormat(), ADBoolean.ToString(secondary.getUseSslClientAuth()), secondary.getAsymmetricKeysStoreFilename(), secondary.getAsymmetricKeysStorePassword(), secondary.getAsymmetricKeyPassword(), secondary.getAsymmetricKeyAlias(), secondary.getValidation());

				// Even with a null primary, the result is a newly built ControllerInfo, not the
				// secondary instance, and any missing fields are filled as the memento constructor
				// does.
				return merge(primary, secondaryMemento).getControllerInfo();
			}
		}
	}

}
