/*
 * Polls a list of resolver groups until every kind of agent value that at least one group claims
 * to supply has been captured, or until a timeout passes. The kinds are host identifier,
 * controller host info, registration info, account info and IP addresses. Each pass of execute
 * visits the groups in insertion order and copies any value not yet held. After a successful run
 * that involved controller info, execute may decrypt the account key and one controller property
 * through a credential store built from the controller host info. The getters then expose the
 * captured fields.
 */
namespace com.alvirel.ee.agent.resolver {
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using com.alvirel.ee.util.clock;
	using com.alvirel.ee.util.security.credentialstore;
	using com.alvirel.ee.util.stringop;

	public class AgentResolver {

		/// <summary>
		/// Any negative timeout, not only this value, is treated as no timeout: execute replaces it
		/// with long.MaxValue.
		/// </summary>
		public const long NEVER_TIMEOUT_EXECUTION = - 1;

		private string key;

		private oj controllerHostInfo;

		private oy agentRegistrationInfo;

		private ok agentAccountInfo;

		private string[] value;

		/// <summary>
		/// Order matters: for each kind, the first group in this list that has resolved it supplies
		/// the value.
		/// </summary>
		private IList<ResolverGroup> aResolverGroups = new List<ResolverGroup>();

		public AgentResolver() {
		}
		/// <summary>
		/// A null group throws NullReferenceException; the same group added twice is simply visited
		/// twice per pass.
		/// </summary>
		public virtual void addResolverGroup(ResolverGroup resolverGroup) {
			if (resolverGroup == null) {
                throw new NullReferenceException("Given ResolverGroup cannot be null.");
			}

			aResolverGroups.Add(resolverGroup);
		}

		/// <summary>
		/// Returns true once each claimed kind is set, or false if the timeout passes first. Values
		/// found before a timeout stay readable through the getters either way.
		/// </summary>
		public virtual bool execute(long timeoutMilliseconds, long sleepInterval) {
			// Zero is rejected, while negative values mean wait forever.
			if (timeoutMilliseconds == 0) {
				throw new System.ArgumentException("Timeout time should not be " + timeoutMilliseconds + ".");
			}

			if (sleepInterval <= 0) {
				throw new System.ArgumentException("Sleep interval should not be " + sleepInterval + ".");
			}

			if (timeoutMilliseconds <= NEVER_TIMEOUT_EXECUTION) {
				timeoutMilliseconds = long.MaxValue;
			}

			bool containsUniqueHostIdentifierResolver = hasUniqueHostIdentifierResolver();
			bool containsControllerInfoResolver = hasControllerInfoResolver();
			bool containsAgentRegistrationInfoResolver = hasAgentRegistrationInfoResolver();
			bool containsAgentAccountInfoResolver = hasAgentAccountInfoResolver();
			bool containsIPAddressResolver = IPAddressesResolver;

			// Registration info alone does not satisfy this check, so groups offering only that
			// kind make execute throw.
			if (!containsUniqueHostIdentifierResolver && !containsControllerInfoResolver && !containsAgentAccountInfoResolver && !containsIPAddressResolver) {
				throw new InvalidOperationException();
			}

			long startTime = vv.mv();
			bool allResolved = false;
			while (!allResolved && vv.mv() - startTime < timeoutMilliseconds) {

				foreach (ResolverGroup resolverGroup in aResolverGroups) {
					oo.e(resolverGroup);
					if (!resolvedUniqueHostIdentifier() && resolverGroup.resolvedUniqueHostIdentifier()) {
						key = resolverGroup.getUniqueHostIdentifier();
					}

					if (!resolvedControllerHostInfo() && resolverGroup.isControllerHostInfoResolved()) {
						controllerHostInfo = resolverGroup.getControllerHostInfo();
					}

					if (!resolvedAgentRegistrationInfo() && resolverGroup.resolvedAgentRegistrationInfo()) {
						agentRegistrationInfo = resolverGroup.getAgentRegistrationInfo();
					}
					if (!resolvedAgentAccountInfo() && resolverGroup.resolvedAgentAccountInfo()) {
						agentAccountInfo = resolverGroup.getAgentAccountInfo();
					}

					if (!resolvedIPAddresses() && resolverGroup.resolvedIPAddresses()) {
						value = resolverGroup.getIPAddresses();
					}

					// Comparing claims with results treats a kind no group offers as done while it
					// stays null. For example, with no IP resolver, false == false holds for that
					// term.
					allResolved = containsUniqueHostIdentifierResolver == resolvedUniqueHostIdentifier() && containsControllerInfoResolver == resolvedControllerHostInfo() && containsAgentRegistrationInfoResolver == resolvedAgentRegistrationInfo() && containsAgentAccountInfoResolver == resolvedAgentAccountInfo() && containsIPAddressResolver == resolvedIPAddresses();
					// Stops scanning the remaining groups; the check after the loop then leaves
					// the outer loop without sleeping.
					if (allResolved) {
						break;
					}
				}

                if (allResolved) {
                    break;
                }

                // The sleep follows an unsuccessful pass, so the timeout is only checked between
                // full passes.
                Thread.Sleep((int)sleepInterval);
			}

			/*
				If accountKey is encrypted, decrypt the value and modify agentAccountinfo.
				If httpServerPassword exists and is encrypted, then decrypt httpServerPassword and update controllerHostInfo.
			*/
			try {
				// Post-processing runs only after success with a controller info resolver present,
				// so controllerHostInfo is non-null here. When ht() is false, the values are
				// returned undecrypted.
				if (allResolved && containsControllerInfoResolver) {
					if (!controllerHostInfo.ht()) {
						return allResolved;
					}

					// The account key is decrypted only when agentAccountInfo has been set.
					bj credentialStore = (bj)new bb().f((string)controllerHostInfo.hw(), controllerHostInfo.ha() as string);
					if (agentAccountInfo != null) {
						object decryptedKey = credentialStore.yf(agentAccountInfo.nn());
						// The account info is rebuilt with the decrypted key in place of nn(),
						// keeping nf() and passing false.
						agentAccountInfo = new ok(agentAccountInfo.nf(), (string)decryptedKey, false);
					}


					if (!ox.bg(controllerHostInfo.hm())) {
						object decryptedProperty = credentialStore.yf(controllerHostInfo.hm());
						// A new oj copies every field of the old one and replaces only the fifth
						// argument with the decrypted hm() value.
						controllerHostInfo = new oj(controllerHostInfo.ho(), controllerHostInfo.hh(), controllerHostInfo.hv(), controllerHostInfo.hq(), decryptedProperty as string, controllerHostInfo.ht(), controllerHostInfo.hw(), controllerHostInfo.ha(), controllerHostInfo.hs());
					}
				}
			}
			catch (Exception e) {
				// Any failure while building the store or decrypting surfaces as
				// InvalidOperationException with the cause attached.
				throw new InvalidOperationException("Error while resolvig AgentResolver values", e);
			}
			return allResolved;
		}

		/// <summary>
		/// This scan and its siblings stop at the first group that claims the kind; an empty list
		/// yields false.
		/// </summary>
		private bool hasUniqueHostIdentifierResolver() {
			foreach (ResolverGroup resolverGroup in aResolverGroups) {
				if (resolverGroup.containsUniqueHostIdentifierResolver()) {
					return true;
				}
			}
			return false;
		}

		private bool hasControllerInfoResolver() {
			foreach (ResolverGroup resolverGroup in aResolverGroups) {
				if (resolverGroup.containsControllerInfoResolver()) {
					return true;
				}
			}
			return false;
		}

		private bool hasAgentRegistrationInfoResolver() {
			foreach (ResolverGroup resolverGroup in aResolverGroups) {
				if (resolverGroup.containsAgentRegistrationInfoResolver()) {
					return true;
				}
			}
			return false;
		}

		private bool hasAgentAccountInfoResolver() {
			foreach (ResolverGroup resolverGroup in aResolverGroups) {
				if (resolverGroup.containsAgentAccountInfoResolver()) {
					return true;
				}
			}
			return false;
		}

		private bool IPAddressesResolver {
			get {
				foreach (ResolverGroup resolverGroup in aResolverGroups) {
					if (resolverGroup.containsIPAddressResolver()) {
						return true;
					}
				}
				return false;
			}
		}

		public virtual bool resolvedUniqueHostIdentifier() {
			return key != null;
		}

		public virtual string getUniqueHostIdentifier() {
			return key;
		}

		public virtual bool resolvedControllerHostInfo() {
			return controllerHostInfo != null;
		}

		public virtual oj getControllerHostInfo() {
			return controllerHostInfo;
		}

		public virtual bool resolvedAgentRegistrationInfo() {
			return agentRegistrationInfo != null;
		}

		public virtual oy getAgentRegistrationInfo() {
			return agentRegistrationInfo;
		}

		/// <summary>
		/// A set account info whose nf() or nn() fails the ox.bg test still counts as unresolved,
		/// so a later group or pass can replace it.
		/// </summary>
		public virtual bool resolvedAgentAccountInfo() {
			if (this.agentAccountInfo != null) {
				return !ox.bg(this.agentAccountInfo.nf()) && !ox.bg(this.agentAccountInfo.nn());
			} else {
				return false;
			}
		}

		public virtual ok getAgentAccountInfo() {
			return this.agentAccountInfo;
		}

		public virtual bool resolvedIPAddresses() {
			return value != null;
		}

		public virtual string[] getIPAddresses() {
			return value;
		}
	}
}
