/*
 * Collects resolvers, which must all share one sync or async mode and each implement at least one
 * of five supported resolver interfaces, and gathers their results as each is passed to
 * updatePartialResults. Results go into an AppAgentExtendedInfo outcome, except the host
 * identifier, which has its own field. Controller info may arrive in pieces that are merged into a
 * memento until complete. Callers use contains* to ask whether a kind of resolver is registered,
 * resolved* to ask whether its value arrived, and get* to read it.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.controller.api.dto;
using static com.alvirel.ee.controller.api.dto.AppAgentOperation;

namespace com.alvirel.ee.agent.resolver
{
	public class ResolverGroup
	{
		protected internal readonly Logger logger;
		
		internal readonly IList<IResolver> resolvers;
		/// <summary>
		/// Taken from the first resolver accepted into an empty list; every later resolver must
		/// report the same resolveAsync value.
		/// </summary>
		private bool asyncMode;
		
		private String uniqueHostIdentifier = null;
		/// <summary>
		/// Its fields are filled in place by updatePartialResults; the object itself is never
		/// replaced.
		/// </summary>
		private AppAgentExtendedInfo outcome = new AppAgentExtendedInfo();
		
		/// <summary>
		/// Holds controller info merged from resolvers that only partially completed; stays null
		/// until the first partial result arrives.
		/// </summary>
		private ControllerInfo.ControllerInfoMemento controllerInfo = null;
		
		public ResolverGroup(Logger logger)
		{
			this.resolvers = new List<IResolver>();
			this.logger = logger;
		}
		
		public virtual void addResolver(IResolver resolver)
		{
			if (resolver == null)
				throw new System.NullReferenceException("resolver");
			
			// Example: an async first resolver sets asyncMode to true, and a later synchronous one
			// throws InvalidOperationException without being added. With an empty list the mode is
			// simply reassigned, so a first resolver rejected below leaves no lasting mode.
			if (resolvers.Count != 0)
			{
				if (asyncMode != resolver.resolveAsync())
				{
					throw new System.InvalidOperationException("Resolvers cannot run both synchronously and asynchronously");
				}
			}
			else
			{
				this.asyncMode = resolver.resolveAsync();
			}
			
			// A resolver may implement several of these interfaces; it then counts for each
			// matching contains and count method.
			if (!(resolver is IControllerInfoResolver || resolver is IHostIdentifierResolver || resolver is IIPAddressResolver || resolver is IAgentRegistrationInfoResolver || resolver is IAgentAccountInfoResolver))
			{
				throw new System.ArgumentException("Resolver does not implement a supported resolver interface");
			}
			
			resolvers.Add(resolver);
		}
		
		public virtual bool containsUniqueHostIdentifierResolver()
		{
			foreach (IResolver resolver in resolvers)
			{
				if (resolver is IHostIdentifierResolver)
				{
					return true;
				}
			}
			return false;
		}
		
		public virtual bool resolvedUniqueHostIdentifier()
		{
			return uniqueHostIdentifier != null;
		}
		
		public virtual String getUniqueHostIdentifier()
		{
			return uniqueHostIdentifier;
		}
		
		public virtual bool containsControllerInfoResolver()
		{
			foreach (IResolver resolver in resolvers)
			{
				if (resolver is IControllerInfoResolver)
				{
					return true;
				}
			}
			return false;
		}
		
		public virtual bool isControllerHostInfoResolved()
		{
			// True either when a complete ControllerInfo is stored, or when the partial memento
			// has its primitive, secure credential and SSL client auth parts all resolved.
			return (outcome.controllerHostInfo != null || (hasControllerInfo() && controllerInfo.isPrimitiveInfoResolved() && controllerInfo.isSecureCredentialInfoResolved() && controllerInfo.isSslClientAuthInfoResolved()));
		}
		
		private bool resolvedControllerInfo()
		{
			return (outcome.controllerHostInfo != null);
		}
		
		public virtual ControllerInfo getControllerHostInfo()
		{
			if (this.resolvedControllerInfo())
				return outcome.controllerHostInfo;
			// Builds the result from the partial memento when its three parts are resolved but no
			// complete value has been stored.
			if (isControllerHostInfoResolved())
				return controllerInfo.getControllerInfo();
			return null;
		}
		
		public virtual bool containsAgentAccountInfoResolver()
		{
			foreach (IResolver resolver in resolvers)
			{
				IAgentAccountInfoResolver hir = resolver as IAgentAccountInfoResolver;
				if (hir != null)
				{
					return true;
				}
			}
			return false;
		}
		
		public virtual bool resolvedAgentAccountInfo()
		{
			// Requires both a non-empty account name and a non-empty access key. An account object
			// missing its key reports false here, yet getAgentAccountInfo still returns it.
			return ((outcome.accountInfo != null) && !StringUtils.isEmpty(outcome.accountInfo.getAccountName()) && !StringUtils.isEmpty(outcome.accountInfo.getAccountAccessKey()));
		}
		
		public virtual AgentAccountInfo getAgentAccountInfo()
		{
			return this.outcome.accountInfo;
		}
		
		public virtual bool containsAgentRegistrationInfoResolver()
		{
			foreach (IResolver resolver in resolvers)
			{
				if (resolver is IAgentRegistrationInfoResolver)
				{
					return true;
				}
			}
			return false;
		}
		
		public virtual bool resolvedAgentRegistrationInfo()
		{
			return (outcome.agentRegistrationInfo != null);
		}
		
		public virtual AgentRegistrationInfo getAgentRegistrationInfo()
		{
			return outcome.agentRegistrationInfo;
		}
		
		public virtual bool containsIPAddressResolver()
		{
			foreach (IResolver resolver in resolvers)
			{
				if (resolver is IIPAddressResolver)
				{
					return true;
				}
			}
			return false;
		}
		
		public virtual bool resolvedIPAddresses()
		{
			return (outcome.ips != null);
		}
		
		public virtual String[] getIPAddresses()
		{
			return this.outcome.ips;
		}
		
		/// <summary>
		/// Each count method mirrors the matching contains method but counts every match instead of
		/// stopping at the first.
		/// </summary>
		internal virtual int countControllerInfoResolvers()
		{
			int count = 0;
			foreach (IResolver resolver in resolvers)
			{
				if (resolver is IControllerInfoResolver)
				{
					count++;
				}
			}
			return count;
		}
		
		internal virtual int countAgentAccountInfoResolvers()
		{
			int count = 0;
			foreach (IResolver resolver in resolvers)
			{
				if (resolver is IAgentAccountInfoResolver)
				{
					count++;
				}
			}
			return count;
		}
		
		internal virtual int countAgentRegistrationInfoResolvers()
		{
			int count = 0;
			foreach (IResolver resolver in resolvers)
			{
				if (resolver is IAgentRegistrationInfoResolver)
				{
					count++;
				}
			}
			return count;
		}
		
		internal virtual int countHostIdentifierResolvers()
		{
			int count = 0;
			foreach (IResolver resolver in resolvers)
			{
				if (resolver is IHostIdentifierResolver)
				{
					count++;
				}
			}
			return count;
		}
		
		internal virtual int countIPAddressResolvers()
		{
			int count = 0;
			foreach (IResolver resolver in resolvers)
			{
				if (resolver is IIPAddressResolver)
				{
					count++;
				}
			}
			return count;
		}
		
		/// <summary>
		/// Each kind is checked on its own, so a resolver implementing several interfaces
		/// contributes to each of them in one call.
		/// </summary>
		internal virtual void updatePartialResults(IResolver resolver)
		{
			// Once a complete controller value is stored, later controller resolvers are ignored.
			if ((resolver is IControllerInfoResolver) && !resolvedControllerInfo())
			{
				if (resolver.resolutionSucceeded())
				{
					// A complete result is merged with earlier partial pieces rather than
					// replacing them.
					if (hasControllerInfo())
					{
						outcome.controllerHostInfo = ControllerInfo.ControllerInfoMemento.merge(controllerInfo, ((IControllerInfoResolver)resolver).getControllerHostInfo());
						if (logger.isDebugEnabled())
						{
							logger.debug("Merged controller host info: " + this.outcome.controllerHostInfo);
						}
					}
					else
					{
						outcome.controllerHostInfo = ((IControllerInfoResolver)resolver).getControllerHostInfo();
						if (logger.isDebugEnabled())
						{
							logger.debug("Controller host info: " + this.outcome.controllerHostInfo);
						}
					}
				}
				else if (((IControllerInfoResolver)resolver).resolutionPartiallyCompleted())
				{
					// The merged memento replaces controllerInfo. When it becomes fully resolved,
					// its value is promoted into outcome, and that stops all further controller
					// updates.
					controllerInfo = ControllerInfo.ControllerInfoMemento.merge(controllerInfo, ((IControllerInfoResolver)resolver).getControllerInfoMemento());
					if (logger.isDebugEnabled())
					{
						Object partialHostInfo = controllerInfo.getControllerInfo();
						logger.debug("Partial controller info: " + (partialHostInfo is ControllerInfo ? ((ControllerInfo)partialHostInfo).ToString() : "<none>"));
					}
					if (controllerInfo.isFullyResolved())
					{
						this.outcome.controllerHostInfo = controllerInfo.getControllerInfo();
						if (logger.isDebugEnabled())
						{
							logger.debug("Controller host info: " + outcome.controllerHostInfo);
						}
					}
				}
			}
			// Account info is not skipped once present. The first successful value is stored, and
			// each later one is merged into that same object.
			if ((resolver is IAgentAccountInfoResolver) && resolver.resolutionSucceeded())
			{
				AgentAccountInfo accountInfo = ((IAgentAccountInfoResolver)resolver).getAgentAccountInfo();
				if (this.outcome.accountInfo == null)
				{
					this.outcome.accountInfo = accountInfo;
				}
				else
				{
					this.outcome.accountInfo.merge(accountInfo);
				}
			}
			// For registration info, host identifier and IP addresses, the first successful
			// non-null value wins. A success that returns null leaves the slot open for a later
			// resolver.
			if ((resolver is IAgentRegistrationInfoResolver) && !resolvedAgentRegistrationInfo() && resolver.resolutionSucceeded())
			{
				this.outcome.agentRegistrationInfo = ((IAgentRegistrationInfoResolver)resolver).getAgentRegistrationInfo();
			}
			if ((resolver is IHostIdentifierResolver) && !resolvedUniqueHostIdentifier() && resolver.resolutionSucceeded())
			{
				this.uniqueHostIdentifier = ((IHostIdentifierResolver)resolver).getUniqueHostIdentifier();
			}
			if ((resolver is IIPAddressResolver) && !resolvedIPAddresses() && resolver.resolutionSucceeded())
			{
				outcome.ips = ((IIPAddressResolver)resolver).getIPAddresses();
			}
		}
		
		/// <summary>
		/// True once any partial controller info has been merged.
		/// </summary>
		private bool hasControllerInfo()
		{
			return controllerInfo != null;
		}
	}
}
