/*
 * Builds an agent identity from one or more XML files, merging what each file supplies in order
 * until the identity is complete, and can write an identity back to the first stored path. As a
 * resolver, run drives configureInstance over the stored paths and keeps a complete result in
 * context.q. A partial result leaves only a memento of the values found, and getControllerHostInfo
 * turns a successful result into controller connection settings. The context object carries the
 * constructor's logger, the last parsed or built document and the resolved identity, so all calls
 * on one instance share that state. run and saveAgentIdentity read the stored paths, which only
 * the second constructor or configureInstance set.
 */
using System;

namespace com.alvirel.ee.agent.configuration.identity
{
	public class XMLIdentityManager : IIdentityManager, global::com.alvirel.ee.agent.resolver.IControllerInfoResolver, global::com.alvirel.ee.agent.resolver.IResolver, global::com.alvirel.ee.util.csspecific.threads.kd
	{
		public static readonly string SYSTEM_IDENTITY_XML = global::AlviRel.Utils.Wrappers.br.s(7, 22, 5, 1011679505);
		public static readonly string CONTROLLER_HOST_INFO_XML = global::com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737616278, 3, 11);

		/// <summary>
		/// Set by the second constructor and replaced by every configureInstance call; run reads
		/// all entries, while saveAgentIdentity writes only to index 0.
		/// </summary>
		private string[] identityFilePaths;
		/// <summary>
		/// Non-null only after the last configureInstance produced an identity that still needs
		/// resolution; a complete identity sets it back to null.
		/// </summary>
		private global::com.alvirel.ee.agent.resolver.oj.sq controllerInfoMemento;
		/// <summary>
		/// Field a is assigned the logger, h receives each parsed or newly built document, and q
		/// receives the identity that run keeps.
		/// </summary>
		private global::com.alvirel.ee.util.logcapture.ij.u context = new global::com.alvirel.ee.util.logcapture.ij.u();

		public XMLIdentityManager(global::com.alvirel.ee.util.logging.vr logger)
		{
			context.a = logger;
		}

		public XMLIdentityManager(global::com.alvirel.ee.util.logging.vr logger, params string[] identityFilePath) : this(logger)
		{
			identityFilePaths = identityFilePath;
		}

		/// <summary>
		/// Files are tried in the given order, skipping null entries and any rejected by
		/// XMLIdentityManagerHelper.o. The first parsed identity becomes the result and each later
		/// one is passed to its mergeNewAgentIdentity. The loop stops as soon as isComplete reports
		/// true, so with files A, B and C, a complete result after A and B means C is never parsed.
		/// </summary>
		public virtual AgentIdentity configureInstance(params string[] xmlFile)
		{
			AgentIdentity agentIdentity = null;
			// The paths are replaced before any parsing, so a later exception still leaves the new
			// list for run and saveAgentIdentity.
			identityFilePaths = xmlFile;
			for (int index = 0; index < xmlFile.Length; index++)
			{
				string file = xmlFile[index];
				if (file == null || !XMLIdentityManagerHelper.o(file))
				{
					continue;
				}
				try
				{
					// A parse failure is logged and rethrown as ConfigException, ending the loop
					// without trying the remaining files.
					context.h = global::com.alvirel.ee.util.xml.vv.d(file, global::com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 8, 4, 1277671690), context.a) as global::com.alvirel.org.w3c.dom.uv;
				}
				catch (global::com.alvirel.ee.util.xml.vx ex)
				{
					context.a.error(global::AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(2, 1185801030, 13, typeof(global::AlviRel.Utils.Wrappers.bx)), ex);
					throw new global::com.alvirel.ee.agent.configuration.impl.ConfigException(global::AlviRel.Coordinator.Instrumentors.AzureQueueEntryInstrumentor.o(2, 1185801030, 6, typeof(global::com.alvirel.ee.util.logging.vr)), ex);
				}
				// The parsed document stays in context.h until the next parse or save replaces it.
				AgentIdentity identity = parseAgentIdentity(context.h.gg());
				if (agentIdentity == null)
				{
					agentIdentity = identity;
				}
				else
				{
					agentIdentity.mergeNewAgentIdentity(identity);
				}
				if (agentIdentity.isComplete())
				{
					break;
				}
			}
			// Reached when every entry was null or skipped; the message lists all the given paths.
			if (agentIdentity == null)
			{
				throw new global::com.alvirel.ee.agent.configuration.impl.ConfigException(global::AlviRel.Coordinator.CoordinatorService.uf.d(0, 1880723805, null) + global::com.alvirel.ee.util.stringop.ox.bs(xmlFile));
			}
			// A partial identity writes the memento and a complete one clears it, so a later run
			// that yields a complete identity lets resolutionSucceeded report true.
			if (requiresControllerInfoResolution(agentIdentity))
			{
				storeControllerInfoMemento(agentIdentity);
			}
			else
			{
				controllerInfoMemento = null;
			}
			return agentIdentity;
		}

		/// <summary>
		/// Parses a stream rather than files, touching neither the stored paths, context.h nor the
		/// memento. Any failure, parsing or conversion, is wrapped in ConfigException.
		/// </summary>
		public virtual AgentIdentity getAgentIdentity(global::AlviRel.Utils.Wrappers.be inStream)
		{
			object identity;
			try
			{
				global::com.alvirel.org.w3c.dom.uv document = (global::com.alvirel.org.w3c.dom.uv)global::com.alvirel.ee.util.xml.vv.o(inStream, global::com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(5L, 7, 1655682194, 12L), context.a);
				if (context.a.isDebugEnabled())
				{
					context.a.debug(string.Concat((object)global::com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 3, 2, 1277672130), (object)document.gg()));
				}
				identity = parseAgentIdentity(document.gg());
			}
			catch (Exception ex)
			{
				throw new global::com.alvirel.ee.agent.configuration.impl.ConfigException(ex);
			}
			return identity as AgentIdentity;
		}

		/// <summary>
		/// A missing or suspicious host or port only produces a warning; the identity is still
		/// built with whatever value was read.
		/// </summary>
		private AgentIdentity parseAgentIdentity(global::com.alvirel.org.w3c.dom.ut b)
		{
			string controllerHost = global::com.alvirel.ee.util.xml.vv.e(b, TagNames.CONTROLLER_HOST);
			context.a.debug(global::com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(5L, 6, 1655682295, 5L) + controllerHost);
			// Null, a fixed sentinel string, or a value starting with TagNames.TOKEN are treated
			// as unusable host values, each with its own warning.
			if (controllerHost == null || global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255316, 'Õ', 2).Equals(controllerHost))
			{
				context.a.warn(getName() + global::AlviRel.Utils.Wrappers.br.s(7, 27, 4, 1011679587) + controllerHost + global::com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(15L, 7, 1655682255, 4L));
			}
			else if (controllerHost.StartsWith(TagNames.TOKEN))
			{
				context.a.warn(getName() + global::AlviRel.Utils.Wrappers.br.s(6, 24, 14, 1011679586) + controllerHost + global::com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(12L, 8, 1655682240, 0L));
			}
			else
			{
				context.a.info(getName() + global::AlviRel.Coordinator.CoordinatorService.uf.d(7, 1880724157, null) + controllerHost + global::AlviRel.Coordinator.CoordinatorService.uf.d(1, 1880734196, null));
			}
			int controllerPort = global::com.alvirel.ee.util.xml.vv.m(b, TagNames.CONTROLLER_PORT);
			// -1 is the value the port lookup yields when no usable port is found, and
			// requiresControllerInfoResolution tests for the same value.
			if (controllerPort == -1)
			{
				context.a.warn(getName() + global::AlviRel.Coordinator.CoordinatorService.uf.d(7, 1880724120, null) + global::com.alvirel.ee.util.xml.vv.e(b, TagNames.CONTROLLER_PORT) + global::com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(7L, 4, 1655682252, 9L));
			}
			else
			{
				context.a.info(string.Concat(new object[]
				{
					getName(),
					global::com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(5, 847573875, typeof(global::com.alvirel.ee.transactiondefinition.config.xml.dotnet.asp.oe), 'u'),
					controllerPort,
					global::AlviRel.Coordinator.CoordinatorService.uf.d(0, 1880734197, null)
				}));
			}
			string sslEnabled = global::com.alvirel.ee.util.xml.vv.e(b, TagNames.CONTROLLER_SSL_ENABLED);
			string keystoreFileName = global::com.alvirel.ee.util.xml.vv.e(b, TagNames.KEYSTORE_FILE_NAME);
			string keystorePassword = global::com.alvirel.ee.util.xml.vv.e(b, TagNames.KEYSTORE_PASSWORD);
			string useEncryptedCredentials = global::com.alvirel.ee.util.xml.vv.e(b, TagNames.USE_ENCRYPTED_CREDENTIALS);
			string credentialStoreFileName = global::com.alvirel.ee.util.xml.vv.e(b, TagNames.SECURE_CREDENTIAL_STORE_NAME);
			string credentialStorePassword = global::com.alvirel.ee.util.xml.vv.e(b, TagNames.SECURE_CREDENTIAL_PASSWORD);
			global::System.Nullable<global::com.alvirel.ee.util.httpclient.iv> validation = readSslValidation(b);
			AgentIdentity identity = new AgentIdentity(controllerHost, controllerPort);
			identity.setControllerSSLEnabled(global::com.alvirel.ee.util.csspecific.mutable.xu.ss(sslEnabled));
			// The flag is set only when the text passes the ox.bw check. Convert.ToBoolean accepts
			// only "true" or "false" in any letter case, so other text throws FormatException,
			// which run catches.
			if (!global::com.alvirel.ee.util.stringop.ox.bw(useEncryptedCredentials))
			{
				identity.setUseEncryptedCredentials(Convert.ToBoolean(useEncryptedCredentials));
			}
			identity.setKeystoreFileName(keystoreFileName);
			identity.setKeystorePassword(keystorePassword);
			identity.setCredentialStoreFileName(credentialStoreFileName);
			identity.setCredentialStorePassword(credentialStorePassword);
			string machineInstanceId = global::com.alvirel.ee.util.xml.vv.e(b, TagNames.MACHINE_INSTANCE_ID);
			// Empty strings count as absent, leaving whatever default AgentIdentity holds for
			// these three IDs.
			if (machineInstanceId != null && machineInstanceId.Length > 0)
			{
				identity.setMachineInstanceID(machineInstanceId);
			}
			string nodeId = global::com.alvirel.ee.util.xml.vv.e(b, TagNames.NODE_ID);
			if (nodeId != null && nodeId.Length > 0)
			{
				identity.setNodeID(nodeId);
			}
			string componentId = global::com.alvirel.ee.util.xml.vv.e(b, TagNames.COMPONENT_ID);
			if (componentId != null && componentId.Length > 0)
			{
				identity.setComponentID(componentId);
			}
			identity.setValidation(validation);
			if (context.a.isDebugEnabled())
			{
				context.a.debug(string.Concat((object)global::com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(13L, 7, 1655682935, 9L), (object)identity));
			}
			return identity;
		}

		/// <summary>
		/// Stores the fields as strings; a null SSL flag is replaced by a fixed string instead of
		/// null.
		/// </summary>
		private void storeControllerInfoMemento(AgentIdentity b)
		{
			controllerInfoMemento = new global::com.alvirel.ee.agent.resolver.oj.sq(b.getControllerHost(), Convert.ToString(b.getControllerPort()), (b.isControllerSSLEnabled() != null) ? b.isControllerSSLEnabled().ToString() : global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255312, 'Ö', 6), b.getKeystoreFileName(), b.getKeystorePassword(), Convert.ToString(b.getUseEncryptedCredentialsPrimitive()), b.getCredentialStoreFileName(), b.getCredentialStorePassword(), b.getValidation());
		}

		/// <summary>
		/// Returns true at the first gap found: a blank or token host, a port of -1, a blank
		/// keystore file or password, an unset encrypted-credentials flag, a blank credential store
		/// file or password, an unset SSL flag, or a validation of UNRESOLVED. For example, an
		/// identity whose fields are all set but whose keystore password is blank returns true.
		/// </summary>
		private bool requiresControllerInfoResolution(AgentIdentity b)
		{
			if (global::com.alvirel.ee.util.stringop.ox.bw(b.getControllerHost()) || b.getControllerHost().StartsWith(TagNames.TOKEN))
			{
				return true;
			}
			if (b.getControllerPort() == -1)
			{
				return true;
			}
			if (global::com.alvirel.ee.util.stringop.ox.bw(b.getKeystoreFileName()) || global::com.alvirel.ee.util.stringop.ox.bw(b.getKeystorePassword()))
			{
				return true;
			}
			if (b.getUseEncryptedCredentials() == null)
			{
				return true;
			}
			if (global::com.alvirel.ee.util.stringop.ox.bw(b.getCredentialStoreFileName()) || global::com.alvirel.ee.util.stringop.ox.bw(b.getCredentialStorePassword()))
			{
				return true;
			}
			if (b.getControllerSSLEnabled() == null)
			{
				return true;
			}
			return b.getValidation() == global::com.alvirel.ee.util.httpclient.iv.UNRESOLVED;
		}

		/// <summary>
		/// The text is upper-cased before the enum lookup, so "abc" is looked up as "ABC". Absent
		/// text and any lookup exception both end at iv.u, so the result always has a value.
		/// </summary>
		private global::System.Nullable<global::com.alvirel.ee.util.httpclient.iv> readSslValidation(global::com.alvirel.org.w3c.dom.ut b)
		{
			string value = global::com.alvirel.ee.util.xml.vv.e(b, TagNames.SSL_VALIDATION);
			global::System.Nullable<global::com.alvirel.ee.util.httpclient.iv> validation = null;
			try
			{
				if (!global::com.alvirel.ee.util.stringop.ox.bw(value))
				{
					validation = new global::System.Nullable<global::com.alvirel.ee.util.httpclient.iv>(global::com.alvirel.ee.util.enums.xt.m<global::com.alvirel.ee.util.httpclient.iv>(typeof(global::com.alvirel.ee.util.httpclient.iv), value.ToUpper()));
				}
			}
			catch (Exception ex)
			{
				// The error is logged with the tag name, the raw value and the exception, and
				// parsing then continues with the fallback.
				context.a.error(string.Format(global::com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 0, 0, 1277672162), (object)TagNames.SSL_VALIDATION, (object)value, (object)ex), ex);
				validation = null;
			}
			if (!validation.HasValue)
			{
				validation = new global::System.Nullable<global::com.alvirel.ee.util.httpclient.iv>(global::com.alvirel.ee.util.httpclient.iv.u);
			}
			return validation;
		}

		/// <summary>
		/// Writes a new document holding one instance element with the machine instance ID, node
		/// and component IDs when non-null, host, port and SSL flag. Keystore, credential store and
		/// validation values are not written. The new document replaces context.h.
		/// </summary>
		public virtual void saveAgentIdentity(AgentIdentity instanceInfo)
		{
			global::com.alvirel.ee.util.xml.vb writer;
			try
			{
				writer = new global::com.alvirel.ee.util.xml.vb();
			}
			catch (global::com.alvirel.javax.xml.parsers.tq ex)
			{
				context.a.error(global::com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737630172, 0, 10), ex);
				throw new global::com.alvirel.ee.agent.configuration.impl.ConfigException(global::com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737630174, 2, 0), ex);
			}
			context.h = writer.ow() as global::com.alvirel.org.w3c.dom.uv;
			global::com.alvirel.org.w3c.dom.ut instanceElement = writer.ow().bh(TagNames.INSTANCE) as global::com.alvirel.org.w3c.dom.ut;
			context.h.bb(instanceElement);
			writer.x(instanceElement, TagNames.MACHINE_INSTANCE_ID, instanceInfo.getMachineInstanceID());
			if (instanceInfo.getNodeID() != null)
			{
				writer.x(instanceElement, TagNames.NODE_ID, instanceInfo.getNodeID());
			}
			if (instanceInfo.getComponentID() != null)
			{
				writer.x(instanceElement, TagNames.COMPONENT_ID, instanceInfo.getComponentID());
			}
			writer.x(instanceElement, TagNames.CONTROLLER_HOST, instanceInfo.getControllerHost());
			writer.x(instanceElement, TagNames.CONTROLLER_PORT, Convert.ToString(instanceInfo.getControllerPort()));
			// A null SSL flag is written as a fixed string, matching the fallback in
			// storeControllerInfoMemento.
			writer.x(instanceElement, TagNames.CONTROLLER_SSL_ENABLED, (instanceInfo.isControllerSSLEnabled() != null) ? instanceInfo.isControllerSSLEnabled().ToString() : global::com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289255315, '³', 5));
			try
			{
				// Nothing is written when the path list is empty. Otherwise an existing directory
				// at the first path is deleted recursively, or an existing file is deleted, before
				// the document is written there.
				if (identityFilePaths.Length > 0)
				{
					if (global::System.IO.Directory.Exists(identityFilePaths[0]))
					{
						global::System.IO.Directory.Delete(identityFilePaths[0], true);
					}
					else if (global::System.IO.File.Exists(identityFilePaths[0]))
					{
						if (global::System.IO.Directory.Exists(identityFilePaths[0]))
						{
							global::System.IO.Directory.Delete(identityFilePaths[0], true);
						}
						else
						{
							global::System.IO.File.Delete(identityFilePaths[0]);
						}
					}
					writer.dy(identityFilePaths[0]);
				}
			}
			catch (global::com.alvirel.ee.util.xml.vj ex)
			{
				context.a.error(global::com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737630171, 7, 4), ex);
				throw new global::com.alvirel.ee.agent.configuration.impl.ConfigException(global::com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737630169, 5, 4), ex);
			}
		}

		/// <summary>
		/// Built from the identity that run kept in context.q, so it stays null until run has
		/// stored a complete identity.
		/// </summary>
		public virtual global::com.alvirel.ee.agent.resolver.oj getControllerHostInfo()
		{
			if (resolutionSucceeded())
			{
				AgentIdentity identity = context.q;
				return new global::com.alvirel.ee.agent.resolver.oj(identity.getControllerHost(), identity.getControllerPort(), identity.isControllerSSLEnabled(), identity.getKeystoreFileName(), identity.getKeystorePassword(), identity.getUseEncryptedCredentialsPrimitive(), identity.getCredentialStoreFileName(), identity.getCredentialStorePassword(), identity.getValidation());
			}
			return null;
		}

		public virtual global::com.alvirel.ee.agent.resolver.oj.sq getControllerInfoMemento()
		{
			return controllerInfoMemento;
		}

		public virtual string getName()
		{
			return global::com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737630126, 5, 14);
		}

		public virtual bool resolveAsync()
		{
			return false;
		}

		public virtual void cleanUpAfterRun()
		{
		}

		/// <summary>
		/// A complete result stays in context.q; a partial one clears context.q but keeps the
		/// memento, so resolutionPartiallyCompleted then reports true.
		/// </summary>
		public virtual void run()
		{
			context.a.debug(getName() + global::com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737629530, 4, 8));
			try
			{
				context.q = configureInstance(identityFilePaths);
				if (resolutionSucceeded())
				{
					context.a.info(string.Concat(new object[]
					{
						getName(),
						global::com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(3L, 5, 543346503),
						context.q,
						global::AlviRel.Coordinator.CoordinatorService.uf.d(7, 1880734194, null)
					}));
				}
				else
				{
					context.q = null;
				}
			}
			catch (Exception ex) when (ex is global::com.alvirel.ee.agent.configuration.impl.ConfigException || ex is FormatException)
			{
				context.a.warn(global::AlviRel.Utils.Wrappers.br.s(4, 20, 8, 1011679537), ex);
			}
			context.a.debug(getName() + global::com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737630041, 6, 4));
		}

		/// <summary>
		/// After a run with a complete identity, q is set and the memento is null, giving true.
		/// After a partial one, q is null and the memento is set, giving false.
		/// </summary>
		public virtual bool resolutionSucceeded()
		{
			return context.q != null && controllerInfoMemento == null;
		}

		/// <summary>
		/// Depends only on the memento, so it can still report true after a later run failed with a
		/// caught exception.
		/// </summary>
		public virtual bool resolutionPartiallyCompleted()
		{
			return controllerInfoMemento != null;
		}

		public virtual void cancelResolution()
		{
		}
	}
}
