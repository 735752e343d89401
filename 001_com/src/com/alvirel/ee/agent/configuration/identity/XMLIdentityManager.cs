/*
 * Reads the agent's identity and controller connection settings from one or more XML files and
 * reports to the agent whether those settings were fully resolved. run() passes the paths given at
 * construction to configureInstance, which parses each existing file through getBootStrapInfo and
 * folds the results into one AgentIdentity. When any required setting is missing or invalid, a
 * string memento of the values is kept, and resolutionSucceeded then stays false even though an
 * identity exists. getControllerHostInfo and getControllerInfoMemento expose the outcome, and
 * saveAgentIdentity writes part of an identity back to the first path.
 */
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.resolver;
using static com.alvirel.ee.agent.resolver.ControllerInfo;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using com.alvirel.javax.xml.parsers;
using com.alvirel.org.w3c.dom;
using System;

namespace com.alvirel.ee.agent.configuration.identity {
	/// <summary>
	/// Class to implement configure information
	/// </summary>
    public class XMLIdentityManager : IIdentityManager, IControllerInfoResolver, IAgentRunnable {
        private readonly ILogger logger;
        /// <summary>
        /// Set by the second constructor and overwritten by every configureInstance call; run()
        /// reads it as the list of files to try, and saveAgentIdentity writes only to its first
        /// entry.
        /// </summary>
        private String[] identityConfigFilePath;
        /// <summary>
        /// Holds the most recently parsed file or the document built by saveAgentIdentity; each
        /// call replaces it.
        /// </summary>
        private Document identityConfigXmlDoc;
        /// <summary>
        /// Assigned only in run(), and reset to null there when the read identity is not fully
        /// resolved, so a non-null value always came from a complete run.
        /// </summary>
        private AgentIdentity agentIdentity;
        /// <summary>
        /// Non-null exactly when the last configureInstance call found some setting missing;
        /// resolutionSucceeded and resolutionPartiallyCompleted both depend on it.
        /// </summary>
        private ControllerInfo.ControllerInfoMemento controllerInfoMemento;
        public const string SYSTEM_IDENTITY_XML = "system-identity.xml";
        public const string CONTROLLER_HOST_INFO_XML = "controller-info.xml";
        public const string CONF = "conf";
        /// <summary> Constructor </summary>
        /// <param name="logger"></param>
        public XMLIdentityManager(ILogger logger) {
            this.logger = logger;
        }
        public XMLIdentityManager(ILogger logger, params String[] identityFilePath) : this(logger) {
            this.identityConfigFilePath = identityFilePath;
        }
        /// <summary>
        /// Creates a instance configuration.
        /// {assumption}  configurations remains the same
        /// </summary>
        /// <param name="xmlFile">xml file of configurations to parse</param>
        /// <returns>AgentIdentity </returns>
        public virtual AgentIdentity configureInstance(params String[] xmlFile) {
            AgentIdentity agentIdentity = null;
            this.identityConfigFilePath = xmlFile;
            // Files are tried in the given order; null entries and paths that do not exist are
            // skipped silently, and only a file that fails to parse aborts the whole call.
            foreach (String eachXMLFile in xmlFile) {
                if (eachXMLFile != null && XMLIdentityManagerHelper.checkIfFileExistsOrDotNet(eachXMLFile)) {
                    try {
                        identityConfigXmlDoc = XMLParseUtility.getXMLDocument(
                        eachXMLFile, "Agent Identity XML File", logger);
                    } catch (XMLParseException e) {
                        logger.Error(e, "Error reading identity xml file");
                        throw new ConfigException("Error reading identity xml file", e);
                    }
                    // The first parsed file becomes the base identity, and each later file is
                    // merged into that same object rather than replacing it.
                    AgentIdentity agentIdentityFromThisXML = getBootStrapInfo(identityConfigXmlDoc.getDocumentElement());
                    if (agentIdentity == null) {
                        agentIdentity = agentIdentityFromThisXML;
                    } else {
						agentIdentity.mergeNewAgentIdentity(agentIdentityFromThisXML);
                    }
                    // Stops before reading further files once the identity is complete; with paths
                    // [a, b] and a complete a, b is never opened.
                    if (agentIdentity.isComplete()) break;
                }
            }
            // Reached only when no listed path existed or all were null, because a parse failure
            // has already thrown above.
            if (agentIdentity == null) {
                throw new ConfigException("Could not find identity xml file at:" + StringOperations.convertToCommaSeparateString(xmlFile));
            }
            // The memento holds the incomplete values as strings so another resolver can fill in
            // the gaps. A complete identity clears the field.
            if (isPartiallyResolved(agentIdentity)) {
                saveToMemento(agentIdentity);
            } else {
                // Clearing matters on repeated calls: a memento left from an earlier partial read
                // would otherwise keep resolutionSucceeded false for a now complete identity.
                controllerInfoMemento = null;
            }
            return agentIdentity;
        }
        /// <summary>
        /// Reads an identity file for AgentInfo to instantiate an AgentIdentity object and returns
        /// the object
        /// </summary>
        /// <param name="inStream">Stream to read</param>
        /// <returns>An AgentIdentity object</returns>
        public virtual AgentIdentity getAgentIdentity(InputStream inStream) {
            // Any failure, including a parse error or a bad boolean from getBootStrapInfo, is
            // wrapped in ConfigException; unlike configureInstance this touches no field, so it
            // leaves the resolution state alone.
            try {
                Document doc = XMLParseUtility.getXMLDocument(inStream, "Config Bootstrap Input XML Stream", logger);
                if (logger.IsDebugEnabled) {
					logger.Debug($"Config bootstrap doc generated:{doc.getDocumentElement()}");
                }
                return getBootStrapInfo(doc.getDocumentElement());
			} catch (Exception e) {
                throw new ConfigException(e);
            }
        }
        /// <summary>
		/// Reads the AgentIdentity info from the bootstrapping doc and returns
        /// an AgentIdentity object
        /// </summary>
        /// <param name="bootStrapElement">Element to read info from</param>
        /// <returns>An AgentIdentity object</returns>
        private AgentIdentity getBootStrapInfo(Element bootStrapElement)  {
            // The host checks only log; an empty value or one starting with "$" is still stored,
            // and isPartiallyResolved later treats both as missing.
            String controllerHost = XMLParseUtility.getTextForTagForElement(bootStrapElement, "controller-host");
			logger.Debug($"Controller host read -{controllerHost}");
            if (controllerHost == null || "".Equals(controllerHost)) {
                logger.Warn($"{getName()} found invalid controller host information [{controllerHost}] in controller-info.xml; " +
                                "Please specify a valid value if it is not already set in system properties.");
            } else if (controllerHost.StartsWith("$")) {
				logger.Warn($"{getName()} found invalid controller host information [{controllerHost}] in controller-info.xml; " +
								"Please specify a valid value if it is not already set in system properties.");
			} else {
                logger.Info($"{getName()} found controller host [{controllerHost}]");
            }
            // -1 is the marker for an absent or unparsable port, so the warning re-reads the raw
            // tag text to show what was actually in the file.
            int controllerPort = XMLParseUtility.safeParseIntValue(bootStrapElement, "controller-port");
            if (controllerPort == -1) {
				logger.Warn($"{getName()} found invalid controller port information [{XMLParseUtility.getTextForTagForElement(bootStrapElement, "controller-port")}] in controller-info.xml; " +
								"Please specify a valid value if it is not already set in system properties.");
			} else {
				logger.Info($"{getName()} found controller port [{controllerPort}]");
            }
            String controllerSSLEnabled = XMLParseUtility.getTextForTagForElement(bootStrapElement, "controller-ssl-enabled");
            String keystoreFileName = XMLParseUtility.getTextForTagForElement(bootStrapElement, "controller-keystore-filename");
            String keystorePassword = XMLParseUtility.getTextForTagForElement(bootStrapElement, "controller-keystore-password");
            String useEncryptedCredentials = XMLParseUtility.getTextForTagForElement(bootStrapElement, "use-encrypted-credentials");
            String credentialStoreFile = XMLParseUtility.getTextForTagForElement(bootStrapElement, "credential-store-filename");
            String credentialStorePassword = XMLParseUtility.getTextForTagForElement(bootStrapElement, "credential-store-password");
            String credentialStoreFormat = XMLParseUtility.getTextForTagForElement(bootStrapElement, "credential-store-format");
            String useSslClientAuth = XMLParseUtility.getTextForTagForElement(bootStrapElement, "use-ssl-client-auth");
            String keystoreForPublicKeysFile = XMLParseUtility.getTextForTagForElement(bootStrapElement, "asymmetric-keystore-filename");
            String keystoreForPublicKeysPwd = XMLParseUtility.getTextForTagForElement(bootStrapElement, "asymmetric-keystore-password");
            String privateKeyForPublicKeysPwd = XMLParseUtility.getTextForTagForElement(bootStrapElement, "asymmetric-key-password");
            String privateKeyForPublicKeysAlias = XMLParseUtility.getTextForTagForElement(bootStrapElement, "asymmetric-key-alias");
            TrustManagerShouldDoDefaultValidation? shouldDoDefaultValidation = parseTrustManagerValidation(bootStrapElement);
            AgentIdentity agentIdentity = new AgentIdentity(controllerHost, controllerPort);
            // Convert.ToBoolean accepts only "true" or "false" in any letter case and throws
            // FormatException otherwise; run() catches that exception, while these flags are
            // simply left unset when their tag is empty.
            agentIdentity.setControllerSSLEnabled(ADBoolean.parse(controllerSSLEnabled));
            if (!StringOperations.isEmpty(useEncryptedCredentials)) {
				agentIdentity.setUseEncryptedCredentials(Convert.ToBoolean(useEncryptedCredentials));
            }
            if (!StringOperations.isEmpty(useSslClientAuth)) {
                agentIdentity.setUseSslClientAuth(Convert.ToBoolean(useSslClientAuth));
            }
            agentIdentity.setKeystoreFileName(keystoreFileName);
            agentIdentity.setKeystorePassword(keystorePassword);
			agentIdentity.setCredentialStoreFileName(credentialStoreFile);
			agentIdentity.setCredentialStorePassword(credentialStorePassword);
			agentIdentity.setCredentialStoreFormat(credentialStoreFormat);
            agentIdentity.setAsymmetricKeysStoreFilename(keystoreForPublicKeysFile);
            agentIdentity.setAsymmetricKeysStorePassword(keystoreForPublicKeysPwd);
            agentIdentity.setAsymmetricKeyPassword(privateKeyForPublicKeysPwd);
            agentIdentity.setAsymmetricKeyAlias(privateKeyForPublicKeysAlias);
            String agentInstanceID = XMLParseUtility.getTextForTagForElement(bootStrapElement, "instance-id");
            // The instance, node and tier ids are set only when non-empty, so an empty tag leaves
            // whatever AgentIdentity holds by default.
            if (agentInstanceID != null && agentInstanceID.Length > 0) {
                agentIdentity.setMachineInstanceID(agentInstanceID);
            }
            String nodeID = XMLParseUtility.getTextForTagForElement(bootStrapElement, "node-id");
            if (nodeID != null && nodeID.Length > 0) {
                agentIdentity.setNodeID(nodeID);
            }
            String componentID = XMLParseUtility.getTextForTagForElement(bootStrapElement, "tier-id");
            if (componentID != null && componentID.Length > 0) {
                agentIdentity.setComponentID(componentID);
            }
            // Never null here, because parseTrustManagerValidation substitutes UNSPECIFIED for an
            // absent or unknown value.
            agentIdentity.setValidation(shouldDoDefaultValidation);
            if (logger.IsDebugEnabled) {
				logger.Debug($"Config bootstrap info read :{agentIdentity}");
            }
			return agentIdentity;
        }
        /// <summary>
        /// Every value becomes a string for the memento; a missing SSL or client-auth flag becomes
        /// an empty string and a missing port becomes "-1".
        /// </summary>
        private void saveToMemento(AgentIdentity agentIdentity) {
			controllerInfoMemento = new ControllerInfoMemento(agentIdentity.getControllerHost(), Convert.ToString(agentIdentity.getControllerPort()),
				agentIdentity.isControllerSSLEnabled() != null ? agentIdentity.isControllerSSLEnabled().ToString() : "", agentIdentity.getKeystoreFileName(),
				agentIdentity.getKeystorePassword(), Convert.ToString(agentIdentity.getUseEncryptedCredentialsPrimitive()), agentIdentity.getCredentialStoreFileName(),
				agentIdentity.getCredentialStorePassword(), agentIdentity.getCredentialStoreFormat(), agentIdentity.getUseSslClientAuth() != null ? agentIdentity.getUseSslClientAuth().ToString() : "",
				agentIdentity.getAsymmetricKeysStoreFilename(), agentIdentity.getAsymmetricKeysStorePassword(), agentIdentity.getAsymmetricKeyPassword(), 
				agentIdentity.getAsymmetricKeyAlias(), agentIdentity.getValidation());
        }
        /// <summary>
        /// A single failing check is enough to make the identity partial. Every keystore,
        /// credential-store and asymmetric-key string must be non-empty, so a file giving only a
        /// valid host and port still counts as partial. For example, host "ctl" and port 8090 with
        /// every other tag filled but no force-default-ssl-certificate-validation tag yields
        /// UNSPECIFIED and therefore true.
        /// </summary>
        private bool isPartiallyResolved(AgentIdentity agentIdentity) {
            bool isPartiallyResolved = false;
            if (StringOperations.isEmpty(agentIdentity.getControllerHost()) || (agentIdentity.getControllerHost().StartsWith("$")) ||
                    agentIdentity.getControllerPort() == -1 || StringOperations.isEmpty(agentIdentity.getKeystoreFileName()) || StringOperations.isEmpty(agentIdentity.getKeystorePassword()) ||
                    agentIdentity.getUseEncryptedCredentials() == null || StringOperations.isEmpty(agentIdentity.getCredentialStoreFileName()) || StringOperations.isEmpty(agentIdentity.getCredentialStorePassword()) || StringOperations.isEmpty(agentIdentity.getCredentialStoreFormat()) ||
                    agentIdentity.getUseSslClientAuth() == null ||
                    StringOperations.isEmpty(agentIdentity.getAsymmetricKeysStoreFilename()) || StringOperations.isEmpty(agentIdentity.getAsymmetricKeysStorePassword()) ||
                    StringOperations.isEmpty(agentIdentity.getAsymmetricKeyPassword()) || StringOperations.isEmpty(agentIdentity.getAsymmetricKeyAlias()) || agentIdentity.getControllerSSLEnabled() == null || agentIdentity.getValidation().GetValueOrDefault() == TrustManagerShouldDoDefaultValidation.UNSPECIFIED) {
                isPartiallyResolved = true;
            }
            return isPartiallyResolved;
        }
        /// <summary>
        /// Parses the given xml document into TrustManagerShouldDoDefaultValidation value
        /// </summary>
        /// <param name="bootStrapElement">the xml document</param>
        /// <returns>validation to apply to the agent's default TrustManager</returns>
        private TrustManagerShouldDoDefaultValidation? parseTrustManagerValidation(Element bootStrapElement) {
			// Tag text is upper-cased before lookup, so a lower-case spelling of an enum name
			// still matches.
			string useDefaultValidation = XMLParseUtility.getTextForTagForElement(bootStrapElement, "force-default-ssl-certificate-validation");
            TrustManagerShouldDoDefaultValidation? fDoDefaultValidation = null;
            try {
                if (!StringOperations.isEmpty(useDefaultValidation)) {
                    fDoDefaultValidation = EnumHelper.getEnum<TrustManagerShouldDoDefaultValidation>(
					typeof(TrustManagerShouldDoDefaultValidation),
                        useDefaultValidation.ToUpper());//enum values must be upper case
                }
            } catch (Exception e) {
				// An unrecognised value is logged rather than thrown, so a typo in this tag never
				// stops the identity from loading; it only leaves the validation UNSPECIFIED.
				logger.Error(e, $"Invalid value for {"force-default-ssl-certificate-validation"}: {useDefaultValidation}.  Exception: {e}");
				fDoDefaultValidation = null;
            }
            // Covers both the absent tag and the failed lookup, so callers always get a value and
            // never null.
            if (!fDoDefaultValidation.HasValue) {
                fDoDefaultValidation = TrustManagerShouldDoDefaultValidation.UNSPECIFIED;
            }
            return fDoDefaultValidation;
        }
        /// <summary>
        /// Save the AgentIdentity to system-identity.xml
        /// </summary>
        /// <param name="instanceInfo">the agent identity to save</param>
        public virtual void saveAgentIdentity(AgentIdentity instanceInfo) {
            // Builds a fresh document that replaces identityConfigXmlDoc, containing only the ids,
            // host, port and SSL flag; the keystore, credential-store, asymmetric-key and
            // validation settings read by getBootStrapInfo are not written.
            XMLWriter xmlWriter;
            try {
                xmlWriter = new XMLWriter();
            } catch (ParserConfigurationException e) {
                logger.Error(e, "Could not write agent identity to disk");
                throw new ConfigException("Could not write agent identity to disk", e);
            }
            identityConfigXmlDoc = xmlWriter.getDocument();
            //BootStrap Element
            Element bootStrapElement = xmlWriter.getDocument().createElement("instance");
            identityConfigXmlDoc.appendChild(bootStrapElement);
            // instance-id is always written, even when null, while node-id and tier-id are written
            // only when present.
            xmlWriter.addTextNode(bootStrapElement, "instance-id", instanceInfo.getMachineInstanceID());
            if (instanceInfo.getNodeID() != null) {
                xmlWriter.addTextNode(bootStrapElement, "node-id", instanceInfo.getNodeID());
            }
            if (instanceInfo.getComponentID() != null) {
                xmlWriter.addTextNode(bootStrapElement, "tier-id", instanceInfo.getComponentID());
            }
            xmlWriter.addTextNode(bootStrapElement, "controller-host", instanceInfo.getControllerHost());
            xmlWriter.addTextNode(bootStrapElement, "controller-port", Convert.ToString(instanceInfo.getControllerPort()));
            xmlWriter.addTextNode(bootStrapElement, "controller-ssl-enabled", instanceInfo.isControllerSSLEnabled() != null ? instanceInfo.isControllerSSLEnabled().ToString() : "");
            try {
                // The existing file at the first path is deleted and rewritten; with an empty path
                // array nothing is saved and no error is raised.
                if (this.identityConfigFilePath.Length > 0) {
                    if (new File(this.identityConfigFilePath[0]).exists()) {
                        new File(this.identityConfigFilePath[0]).delete();
                    }
                    xmlWriter.saveToFile(this.identityConfigFilePath[0]);
                }
            } catch (XMLWriteException e) {
                logger.Error(e, "Could not write agent identity to disk");
                throw new ConfigException("Could not write agent identity to disk", e);
            }
        }
        //IControllerInfoResolver implementation
        public virtual ControllerInfo getControllerHostInfo() {
            // Returns null unless run() produced a complete identity; in the partial case callers
            // have only the memento.
            if (resolutionSucceeded()) {
                return new ControllerInfo(agentIdentity.getControllerHost(), agentIdentity.getControllerPort(), agentIdentity.isControllerSSLEnabled(),
                        agentIdentity.getKeystoreFileName(), agentIdentity.getKeystorePassword(), agentIdentity.getUseEncryptedCredentialsPrimitive(), agentIdentity.getCredentialStoreFileName(), agentIdentity.getCredentialStorePassword(), agentIdentity.getCredentialStoreFormat(),
                        agentIdentity.getUseSslClientAuth(), agentIdentity.getAsymmetricKeysStoreFilename(), agentIdentity.getAsymmetricKeysStorePassword(), agentIdentity.getAsymmetricKeyPassword(),
                        agentIdentity.getAsymmetricKeyAlias(), agentIdentity.getValidation());
            }
            return null;
        }
        //IControllerInfoResolver implementation
        public virtual ControllerInfoMemento getControllerInfoMemento() {
            return controllerInfoMemento;
        }
        //IResolver implementation
        public virtual String getName() {
            return "XML Controller Info Resolver";
        }
        public virtual bool resolveAsync() {
            return false;
        }
        public virtual void cleanUpAfterRun() { }
        //IAgentRunnable implementation
        public virtual void run() {
            logger.Debug($"{getName()} is running");
            try {
                agentIdentity = configureInstance(identityConfigFilePath);
                if (resolutionSucceeded()) {
                    logger.Info($"{getName()} found valid config [{agentIdentity}]");
                } else {
                    // A partial identity is dropped so getControllerHostInfo returns null, but the
                    // memento saved by configureInstance stays available through
                    // getControllerInfoMemento.
                    agentIdentity = null;
                }
            } catch (ConfigException e) {
                // On ConfigException or FormatException the assignment above never happens, so
                // agentIdentity and the memento keep the values from any earlier run.
                logger.Warn(e, "Error reading agent identity");
            } catch (FormatException e) {
                logger.Warn(e, "Error reading agent identity");
            }
			logger.Debug($"{getName()} finished running");
        }
        //IResolver implementation
        public virtual bool resolutionSucceeded() {
            // Both checks are needed: before any run both fields are null, giving false; after a
            // partial read the memento is non-null, also giving false.
            return agentIdentity != null && controllerInfoMemento == null;
        }
        //IResolver implementation
        public virtual bool resolutionPartiallyCompleted() {
            // True whenever configureInstance found some identity fields missing or invalid.
            // A later complete identity clears the memento.
            return controllerInfoMemento != null;
        }
        //IResolver implementation
        public virtual void cancelResolution() {
            //Nothing to cancel
        }
    }
}
