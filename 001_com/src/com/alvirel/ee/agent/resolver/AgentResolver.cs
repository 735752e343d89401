/*
 * Runs groups of resolvers over and over until one group's results match what the groups as a
 * whole are expected to resolve. It keeps the first host ID, controller info, registration info,
 * account info and IP addresses that any group supplies. Callers add groups with addResolverGroup,
 * then call execute; the getters and resolved* checks read the fields that execute filled in. Each
 * expectation comes from whether any group contains a resolver of that kind, and each group must
 * match those expectations in both directions. When controller info is expected and a group
 * matches, credentials are decrypted and an HTTP proxy credential is built.
 */
using AlviRel.Log;

namespace com.alvirel.ee.agent.resolver
{
	/// <summary>
	/// Role of the Resolver is to add to the tier, node and application properties.
	/// </summary>
	public class AgentResolver
	{
		/// <summary>
		/// execute turns any timeout at or below this value, such as -1 or -5, into long.MaxValue,
		/// so the loop runs until a group matches.
		/// </summary>
		public const long NEVER_TIMEOUT_EXECUTION = - 1;
		/// <summary>
		/// decryptControllerInfo uses this credential store format when the controller info gives a
		/// null or empty format.
		/// </summary>
		public const string JCEKS_FORMAT = "JCEKS";

		/// <summary>
		/// execute tries the groups in the order they were added on every pass, so an earlier
		/// group's values win over a later group's.
		/// </summary>
		private readonly System.Collections.Generic.IList<ResolverGroup> resolverGroups;

		/// <summary>
		/// Each of these fields is null until execute copies it from a group, and once set it is
		/// not replaced by a later group or pass.
		/// </summary>
		private string uniqueHostIdentifier;
		private ControllerInfo controllerInfo;
		private AgentRegistrationInfo agentRegistrationInfo;
		private AgentAccountInfo agentAccountInfo;
		private string[] ipAddresses;

		/// <summary>
		/// Set only at the end of decryptControllerInfo, so it stays null unless execute matched
		/// with controller info expected.
		/// </summary>
		private com.alvirel.ee.util.httpclient.HttpProxyCredential httpProxyCredential;

		private readonly ILogger logger;

		public AgentResolver(ILogger logger)
		{
			this.logger = logger;
			resolverGroups = new System.Collections.Generic.List<ResolverGroup>();
		}

		/// <summary>
		/// A null group fails here with NullReferenceException instead of being stored and failing
		/// later inside execute.
		/// </summary>
		public virtual void addResolverGroup(ResolverGroup resolverGroup)
		{
			if (resolverGroup == null)
			{
				throw new System.NullReferenceException("resolver group is null");
			}
			resolverGroups.Add(resolverGroup);
		}

		/// <summary>
		/// Returns true when, on some pass, a group leaves every resolved field matching its
		/// expectation; a zero timeout or a non-positive sleep interval is rejected. Example:
		/// execute(5000, 1000) with no match runs passes at about 0, 1000, 2000, 3000 and 4000 ms;
		/// after the sleep that ends at 5000 ms the elapsed time is no longer below 5000, so it
		/// returns false.
		/// </summary>
		public virtual bool execute(long timeoutMilliseconds, long sleepInterval)
		{
			if (timeoutMilliseconds == 0)
			{
				throw new System.ArgumentException("illegal timeout: " + timeoutMilliseconds);
			}
			if (sleepInterval <= 0)
			{
				throw new System.ArgumentException("illegal sleep interval: " + sleepInterval);
			}

			if (timeoutMilliseconds <= NEVER_TIMEOUT_EXECUTION)
			{
				// this "negative" value means we should never timeout.
				// Note, it's actually more like executing for roughly 292,471,209
				// years, which we should be able handle.
				timeoutMilliseconds = long.MaxValue;
			}

			// Each flag is true when at least one group contains a resolver of that kind, and the
			// flags stay fixed for the whole call.
			bool expectHostId = expectToResolveHostId();
			bool expectControllerInfo = expectToResolveControllerInfo();
			bool expectToResolveRegInfo = expectToResolveAgentRegistrationInfo();
			bool expectToResolveAccountInfo = expectToResolveAgentAccountInfo();
			bool expectIPAddresses = expectToResolveIPAddresses();

			// If none of host ID, controller info, account info or IP addresses is expected, the
			// call throws before any resolver runs.
			if (!expectHostId && !expectControllerInfo && !expectToResolveAccountInfo && !expectIPAddresses)
			{
				throw new System.InvalidOperationException("The agent resolver is not doing the expected resolution!");
			}

			// Holds one message per failed group check across all passes, so a reason can repeat;
			// the list is only logged at the end.
			System.Collections.Generic.List<string> myUnsuccessfulResolutionReasons = new System.Collections.Generic.List<string>();

			bool found = false;
			long startTime = com.alvirel.ee.util.clock.ClockUtils.getCurrentTime();
			do
			{
				// Fields are filled before the checks, so a group can match using values left by
				// earlier groups or passes. The first mismatch moves on to the next group, and a
				// value that is resolved when not expected also counts as a mismatch.
				foreach (ResolverGroup resolverGroup in resolverGroups)
				{
					handleFindResolverGroupInfo(resolverGroup);
					if (expectHostId != resolvedUniqueHostIdentifier())
					{
						System.Text.StringBuilder buffer = new System.Text.StringBuilder();
						buffer.Append("Host ID is supposed to be ").Append((expectHostId ? "" : "not ")).Append("resolved, but found ");
						buffer.Append((resolvedUniqueHostIdentifier() ? "resolved host ID" : "no resolved host ID"));
						myUnsuccessfulResolutionReasons.Add(buffer.ToString());
						logger.Debug("Mismatch for host id resolution");
						continue;
					}
					if (expectControllerInfo != resolvedControllerHostInfo())
					{
						System.Text.StringBuilder buffer = new System.Text.StringBuilder();
						buffer.Append("Controller host info is supposed to be ").Append((expectControllerInfo ? "" : "not ")).Append("resolved, but found ");
						buffer.Append((resolvedControllerHostInfo() ? "resolved controller host info" : "no resolved controller host info"));
						myUnsuccessfulResolutionReasons.Add(buffer.ToString());
						logger.Debug("Mismatch for controller info resolution");
						continue;
					}
					if (expectToResolveRegInfo != resolvedAgentRegistrationInfo())
					{
						System.Text.StringBuilder buffer = new System.Text.StringBuilder();
						buffer.Append("Agent registration info is supposed to be ").Append((expectToResolveRegInfo ? "" : "not ")).Append("resolved, but found ");
						buffer.Append((resolvedAgentRegistrationInfo() ? "resolved agent registration info" : "no resolved agent registration info"));
						myUnsuccessfulResolutionReasons.Add(buffer.ToString());
						logger.Debug("Mismatch for agent registration info resolution");
						continue;
					}
					if (expectToResolveAccountInfo != resolvedAgentAccountInfo())
					{
						System.Text.StringBuilder buffer = new System.Text.StringBuilder();
						buffer.Append("Agent account info is supposed to be ").Append((expectToResolveAccountInfo ? "" : "not ")).Append("resolved, but found ");
						buffer.Append((resolvedAgentAccountInfo() ? "resolved agent account info" : "no account info, empty account name, or empty account key"));
						myUnsuccessfulResolutionReasons.Add(buffer.ToString());
						logger.Debug("Mismatch for agent account info resolution");
						continue;
					}
					if (expectIPAddresses != resolvedIPAddresses())
					{
						System.Text.StringBuilder buffer = new System.Text.StringBuilder();
						buffer.Append("IP address is supposed to be ").Append((expectIPAddresses ? "" : "not ")).Append("resolved, but found ");
						buffer.Append((resolvedIPAddresses() ? "" : "no ")).Append("resolved IP addresses");
						myUnsuccessfulResolutionReasons.Add(buffer.ToString());
						logger.Debug("Mismatch for ip address solution");
						continue;
					}

					// All five checks passed; break stops trying further groups and the do-while
					// then exits.
					found = true;
					break;
				}
				if (!found)
				{
					// Sleeps only after a pass in which no group matched.
					System.Threading.Thread.Sleep((int)sleepInterval);
				}
			} while (!found && com.alvirel.ee.util.clock.ClockUtils.getCurrentTime() - startTime < timeoutMilliseconds);

			// In this branch expectControllerInfo matched resolvedControllerHostInfo, so
			// controllerInfo is non-null. Decryption failures leave execute as
			// InvalidOperationException.
			if (found && expectControllerInfo)
			{
				// we're here means that this resolver is required and hence the
				// keystore, if required, should exist already.
				decryptControllerInfo();
			}
			else if (myUnsuccessfulResolutionReasons.Count > 0)
			{
				// Logged whenever decryption was skipped and at least one mismatch was recorded,
				// including a successful run in which earlier groups mismatched; reasons appear as
				// [A][B].
				logger.Warn($"Possible reasons for unsuccessful agent resolver leading to agent disable: [{com.alvirel.ee.util.stringop.StringOperations.convertToDelimiterSeparatedString(myUnsuccessfulResolutionReasons, "][")}]");
			}
			return found;
		}

		/// <summary>
		/// Runs the group's resolvers, then copies each value the group resolved into any field
		/// that is still unset, so the first supplier keeps its value.
		/// </summary>
		private void handleFindResolverGroupInfo(ResolverGroup resolverGroup)
		{
			ResolverGroupHelper.executeResolvers(resolverGroup);
			if (!resolvedUniqueHostIdentifier() && resolverGroup.resolvedUniqueHostIdentifier())
			{
				uniqueHostIdentifier = resolverGroup.getUniqueHostIdentifier();
			}
			if (!resolvedControllerHostInfo() && resolverGroup.isControllerHostInfoResolved())
			{
				controllerInfo = resolverGroup.getControllerHostInfo();
			}
			if (!resolvedAgentRegistrationInfo() && resolverGroup.resolvedAgentRegistrationInfo())
			{
				agentRegistrationInfo = resolverGroup.getAgentRegistrationInfo();
			}
			if (!resolvedAgentAccountInfo() && resolverGroup.resolvedAgentAccountInfo())
			{
				agentAccountInfo = resolverGroup.getAgentAccountInfo();
			}
			if (!resolvedIPAddresses() && resolverGroup.resolvedIPAddresses())
			{
				ipAddresses = resolverGroup.getIPAddresses();
			}
		}

		/// <summary>
		/// Decrypts the account key when encrypted credentials are on and account info was
		/// resolved. Any failure here is rethrown as InvalidOperationException.
		/// </summary>
		private void decryptControllerInfo()
		{
			// Stays null when encrypted credentials are off, and is still passed to
			// HttpProxyCredential in that case.
			com.alvirel.ee.util.security.credentialstore.KeyStoreBasedEncryptionWrapper encryptionWrapper = null;
			try
			{
				// first, is there an encrypted password to decrypt?
				if (controllerInfo.getUseEncryptedCredentials())
				{
					string credentialStoreFilename = controllerInfo.getCredentialStoreFilename();
					string credentialStorePassword = controllerInfo.getCredentialStorePassword();
					string format = controllerInfo.getCredentialStoreFormat();
					// A null or empty format falls back to JCEKS; the store password is passed on
					// exactly as the controller info holds it.
					encryptionWrapper = new com.alvirel.ee.util.security.credentialstore.KeyStoreBasedEncryptionWrapperFactory().createWithObfuscatedPassword
					(credentialStoreFilename, credentialStorePassword, System.String.ReferenceEquals(format, null) || format.Length <= 0 ? JCEKS_FORMAT : format);
					if (agentAccountInfo != null)
					{
						// The stored access key is treated as ciphertext and replaced by a new
						// AgentAccountInfo that keeps the same name and holds the decrypted key.
						string realDecryptedAccountAccessKey = encryptionWrapper.decryptCipherTextString(agentAccountInfo.getAccountAccessKey());
						agentAccountInfo = new AgentAccountInfo(agentAccountInfo.getAccountName(), realDecryptedAccountAccessKey, false);
					}

					// what about the ssl credentials, do they need decrypting too?
					// we can't decrypt what's null or empty - save some CPU cycles
					if (!com.alvirel.ee.util.stringop.StringOperations.isEmptyAfterTrim(controllerInfo.getKeystorePassword()) || !com.alvirel.ee.util.stringop.StringOperations.isEmptyAfterTrim(controllerInfo.getAsymmetricKeysStorePassword()) || !com.alvirel.ee.util.stringop.StringOperations.isEmptyAfterTrim(controllerInfo.getAsymmetricKeyPassword()))
					{
						// Each password is decrypted only if it is non-blank, and a blank or null
						// one is carried over unchanged; ControllerInfo is then rebuilt with all
						// its other settings copied across.
						string keystorePassword = !com.alvirel.ee.util.stringop.StringOperations.isEmptyAfterTrim(controllerInfo.getKeystorePassword()) ? encryptionWrapper.decryptCipherTextString(controllerInfo.getKeystorePassword()) : controllerInfo.getKeystorePassword();
						string asymmetricKeysStorePassword = !com.alvirel.ee.util.stringop.StringOperations.isEmptyAfterTrim(controllerInfo.getAsymmetricKeysStorePassword()) ? encryptionWrapper.decryptCipherTextString(controllerInfo.getAsymmetricKeysStorePassword()) : controllerInfo.getAsymmetricKeysStorePassword();
						string asymmetricKeyPassword = !com.alvirel.ee.util.stringop.StringOperations.isEmptyAfterTrim(controllerInfo.getAsymmetricKeyPassword()) ? encryptionWrapper.decryptCipherTextString(controllerInfo.getAsymmetricKeyPassword()) : controllerInfo.getAsymmetricKeyPassword();
						controllerInfo = new ControllerInfo(controllerInfo.getControllerHostName(), controllerInfo.getControllerPort(), controllerInfo.getSslEnabled(), controllerInfo.getResolvedKeystoreFileName(), keystorePassword, controllerInfo.getUseEncryptedCredentials(), controllerInfo.getCredentialStoreFilename(), controllerInfo.getCredentialStorePassword(), controllerInfo.getCredentialStoreFormat(), controllerInfo.getUseSslClientAuth(), controllerInfo.getAsymmetricKeysStoreFilename(), asymmetricKeysStorePassword, asymmetricKeyPassword, controllerInfo.getAsymmetricKeyAlias(), controllerInfo.getValidation());
					}
				}
				// Created whether or not encrypted credentials are in use, from the wrapper and
				// the system properties.
				httpProxyCredential = new com.alvirel.ee.util.httpclient.HttpProxyCredential(encryptionWrapper, com.alvirel.ee.util.system.SystemUtils.getSystemProperties(), logger);
			}
			catch (System.Exception e)
			{
				// Any failure in this method reaches the caller as InvalidOperationException, with
				// the original exception kept as the inner exception.
				throw new System.InvalidOperationException("Agent resolver failed to decrypt credentials. ", e);
			}
		}

		/// <summary>
		/// Each expectToResolve* method returns true at the first group that contains a resolver of
		/// that kind, and false when the group list is empty.
		/// </summary>
		private bool expectToResolveHostId()
		{
			foreach (ResolverGroup resolverGroup in resolverGroups)
			{
				if (resolverGroup.containsUniqueHostIdentifierResolver())
				{
					return true;
				}
			}
			return false;
		}

		private bool expectToResolveControllerInfo()
		{
			foreach (ResolverGroup resolverGroup in resolverGroups)
			{
				if (resolverGroup.containsControllerInfoResolver())
				{
					return true;
				}
			}
			return false;
		}

		private bool expectToResolveAgentRegistrationInfo()
		{
			foreach (ResolverGroup resolverGroup in resolverGroups)
			{
				if (resolverGroup.containsAgentRegistrationInfoResolver())
				{
					return true;
				}
			}
			return false;
		}

		private bool expectToResolveAgentAccountInfo()
		{
			foreach (ResolverGroup resolverGroup in resolverGroups)
			{
				if (resolverGroup.containsAgentAccountInfoResolver())
				{
					return true;
				}
			}
			return false;
		}

		private bool expectToResolveIPAddresses()
		{
			foreach (ResolverGroup resolverGroup in resolverGroups)
			{
				if (resolverGroup.containsIPAddressResolver())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each resolved* check is a null test on its field, except the account info check, which
		/// also looks at the field's contents.
		/// </summary>
		public virtual bool resolvedUniqueHostIdentifier()
		{
			return uniqueHostIdentifier != null;
		}

		public virtual string getUniqueHostIdentifier()
		{
			return uniqueHostIdentifier;
		}

		public virtual bool resolvedControllerHostInfo()
		{
			return controllerInfo != null;
		}

		public virtual ControllerInfo getControllerHostInfo()
		{
			return controllerInfo;
		}

		public virtual bool resolvedAgentRegistrationInfo()
		{
			return agentRegistrationInfo != null;
		}

		public virtual AgentRegistrationInfo getAgentRegistrationInfo()
		{
			return agentRegistrationInfo;
		}

		/// <summary>
		/// Account info counts as resolved only when it exists and both its name and its access key
		/// are non-blank, so an info object built from missing properties does not satisfy execute.
		/// </summary>
		public virtual bool resolvedAgentAccountInfo()
		{
			// check for empty strings too, since it can pass being null as a value
			return agentAccountInfo != null && !com.alvirel.ee.util.stringop.StringOperations.isEmptyAfterTrim(agentAccountInfo.getAccountName()) && !com.alvirel.ee.util.stringop.StringOperations.isEmptyAfterTrim(agentAccountInfo.getAccountAccessKey());
		}

		public virtual AgentAccountInfo getAgentAccountInfo()
		{
			return agentAccountInfo;
		}

		public virtual bool resolvedIPAddresses()
		{
			return ipAddresses != null;
		}

		public virtual string[] getIPAddresses()
		{
			return ipAddresses;
		}

		/// <summary>
		/// Null until execute succeeds with controller info expected and decryption completes.
		/// </summary>
		public virtual com.alvirel.ee.util.httpclient.HttpProxyCredential getHttpProxyCredential()
		{
			return httpProxyCredential;
		}
	}
}
