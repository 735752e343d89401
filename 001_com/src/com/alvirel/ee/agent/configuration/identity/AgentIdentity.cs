/*
 * Holds the agent's controller address, ids, login values and key-store settings as separate
 * volatile fields behind plain getters and setters. A partial identity built by a constructor and
 * setters can be filled by mergeNewAgentIdentity, which copies another identity's values only into
 * empty slots. isComplete then reports whether every required value is present. Flags are kept as
 * ADBoolean so that null means "not configured", and the primitive getters fold that null into
 * false. ToString gives a one-line summary with every password masked.
 */
namespace com.alvirel.ee.agent.configuration.identity
{

    using com.alvirel.ee.util.csspecific.mutable;
    using com.alvirel.ee.util.httpclient;
    using com.alvirel.ee.util.stringop;
    using System.Text;

    /// <summary>
    /// A bean class to keep Agent's identity.
    /// The identity is:
    ///   controllerHost, machineInstanceID, nodeID.
    ///   authToken, componentID, agentID
    /// </summary>
    public class AgentIdentity
    {
        /// <summary>
        /// Each field is volatile, so a write on one thread is seen by readers on others. No lock
        /// ties the fields together, so a reader running alongside setters or a merge can see some
        /// fields updated and others not yet.
        /// </summary>
        private volatile string controllerHost;
        private volatile string machineInstanceID;
        /// <summary>
        /// agentID is reached only through its getter and setter: mergeNewAgentIdentity never fills
        /// it and isComplete never checks it.
        /// </summary>
        private volatile string agentID;
        private volatile string nodeID;
        private volatile string componentID;
        /// <summary>
        /// A port of zero or below counts as unset: mergeNewAgentIdentity replaces it and
        /// isComplete rejects it.
        /// </summary>
        private volatile int controllerPort;
        private volatile string authToken;
        private volatile string userName;
        /// <summary>
        /// ADBoolean flags have three states. Null means not configured, which is distinct from an
        /// explicit false for both merge and isComplete.
        /// </summary>
        private volatile ADBoolean controllerSSLEnabled;

        //ssl
        private volatile string keystoreFileName;
        /// <summary>
        /// The full constructor's password parameter lands here, so this doubles as the login
        /// password kept by the identity.
        /// </summary>
        private volatile string keystorePassword;
        private volatile string credentialStoreFileName;
        private volatile string credentialStorePassword;
        private volatile string credentialStoreFormat;
        private volatile ADBoolean useEncryptedCredentials;
        private volatile string asymmetricKeysStoreFilename;
        private volatile string asymmetricKeysStorePassword;
        private volatile string asymmetricKeyPassword;
        private volatile string asymmetricKeyAlias;

        private volatile ADBoolean useSslClientAuth;
        /// <summary>
        /// Holds an ordinal rather than the enum value, so it is UNSPECIFIED's ordinal until setValidation
        /// is called.
        /// </summary>
        private volatile int validation = com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)TrustManagerShouldDoDefaultValidation.UNSPECIFIED);

        /// <summary>
        /// Only this constructor sets validation. It routes the value through setValidation so that
        /// the same ordinal conversion applies here as for later changes.
        /// </summary>
        public AgentIdentity(string controllerHost, string machineInstanceID, int controllerPort, string userName, string password, ADBoolean controllerSSLEnabled, TrustManagerShouldDoDefaultValidation? validation)
        {
            this.controllerHost = controllerHost;
            this.machineInstanceID = machineInstanceID;
            this.controllerPort = controllerPort;
            this.userName = userName;
            // No separate password field exists, so the supplied password is stored as the
            // keystore password and masked like it in ToString.
            this.keystorePassword = password;
            this.controllerSSLEnabled = controllerSSLEnabled;
            setValidation(validation);
        }
        /// <summary>
        /// The shorter constructors leave validation at UNSPECIFIED and every flag null, so isComplete is
        /// false until they are set or merged.
        /// </summary>
        public AgentIdentity(string controllerHost, string machineInstanceID, int controllerPort)
        {
            this.controllerHost = controllerHost;
            this.machineInstanceID = machineInstanceID;
            this.controllerPort = controllerPort;
        }
        /// <summary>
        /// Leaves machineInstanceID null as well, so it must also be set or merged before
        /// isComplete can return true.
        /// </summary>
        public AgentIdentity(string controllerHost, int controllerPort)
        {
            this.controllerHost = controllerHost;
            this.controllerPort = controllerPort;
        }

        public virtual string getControllerHost()
        {
            return controllerHost;
        }
        public virtual void setControllerHost(string controllerHost)
        {
            this.controllerHost = controllerHost;
        }

        public virtual string getMachineInstanceID()
        {
            return machineInstanceID;
        }
        public virtual void setMachineInstanceID(string machineInstanceID)
        {
            this.machineInstanceID = machineInstanceID;
        }

        public virtual string getAgentID()
        {
            return agentID;
        }
        public virtual void setAgentID(string agentID)
        {
            this.agentID = agentID;
        }

        public virtual int getControllerPort()
        {
            return controllerPort;
        }
        public virtual void setControllerPort(int controllerPort)
        {
            this.controllerPort = controllerPort;
        }

        public virtual string getNodeID()
        {
            return nodeID;
        }
        public virtual void setNodeID(string nodeID)
        {
            this.nodeID = nodeID;
        }

        public virtual string getComponentID()
        {
            return componentID;
        }
        public virtual void setComponentID(string componentID)
        {
            this.componentID = componentID;
        }

        public virtual string getAuthToken()
        {
            return authToken;
        }
        public virtual void setAuthToken(string authToken)
        {
            this.authToken = authToken;
        }

        public virtual string getUserName()
        {
            return userName;
        }
        public virtual void setUserName(string userName)
        {
            this.userName = userName;
        }

        /// <summary>
        /// Reads the same field as getControllerSSLEnabled and returns the ADBoolean itself, which
        /// is null when the flag was never set.
        /// </summary>
        public virtual ADBoolean isControllerSSLEnabled()
        {
            return controllerSSLEnabled;
        }
        public virtual void setControllerSSLEnabled(ADBoolean controllerSSLEnabled)
        {
            this.controllerSSLEnabled = controllerSSLEnabled;
        }

        public virtual ADBoolean getControllerSSLEnabled()
        {
            return controllerSSLEnabled;
        }

        /// <summary>
        /// Folds null into false, so an unset flag and an explicit false look the same here. Use
        /// getUseEncryptedCredentials to tell them apart.
        /// </summary>
        public virtual bool getUseEncryptedCredentialsPrimitive()
        {
            if (useEncryptedCredentials == null)
            {
                return false;
            }
            return useEncryptedCredentials.get();
        }
        /// <summary>
        /// Always stores a new non-null ADBoolean. After any call the flag counts as set, so a
        /// merge leaves it alone and isComplete accepts it, even for false.
        /// </summary>
        public virtual void setUseEncryptedCredentials(bool useEncryptedCredentials)
        {
            this.useEncryptedCredentials = new ADBoolean(useEncryptedCredentials);
        }

        public virtual ADBoolean getUseEncryptedCredentials()
        {
            return useEncryptedCredentials;
        }

        /// <summary>
        /// Same null-to-false folding as getUseEncryptedCredentialsPrimitive; getUseSslClientAuth
        /// keeps the unset state visible.
        /// </summary>
        public virtual bool getUseSslClientAuthPrimitive()
        {
            if (useSslClientAuth == null)
            {
                return false;
            }
            return useSslClientAuth.get();
        }
        public virtual void setUseSslClientAuth(bool useSslClientAuth)
        {
            this.useSslClientAuth = new ADBoolean(useSslClientAuth);
        }

        public virtual ADBoolean getUseSslClientAuth()
        {
            return useSslClientAuth;
        }

        /// <summary>
        /// Returns null for null, so the summary still shows the secret was absent. Otherwise it
        /// returns six asterisks whatever the input, hiding both the value and its length.
        /// </summary>
        private static string maskSecret(string value)
        {
            return value == null ? null : "******";
        }

        /// <summary>
        /// Writes host, port, flags and key-store fields in a fixed order, masking each password.
        /// agentID, componentID, authToken and userName are not written.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Controller Host: ").Append(controllerHost);
            // A null string or flag here adds its label with nothing after it, since Append of a
            // null string appends nothing.
            sb.Append(";").Append(" Controller Port: ").Append(controllerPort).Append("; ssl-enabled: ").Append(controllerSSLEnabled).Append("; keyStoreFile: ").Append(keystoreFileName).Append("; use-encrypted-credentials: ").Append(useEncryptedCredentials).Append("; secureCredentialStoreFileName: ").Append(credentialStoreFileName).Append("; secureCredentialStorePassword: ").Append(maskSecret(credentialStorePassword)).Append("; secureCredentialStoreFormat: ").Append(credentialStoreFormat).Append("; use-ssl-client-auth: ").Append(useSslClientAuth).Append("; asymmetric-keystore-filename: ").Append(asymmetricKeysStoreFilename).Append("; asymmetric-keystore-password: ").Append(maskSecret(asymmetricKeysStorePassword)).Append("; asymmetric-key-password: ").Append(maskSecret(asymmetricKeyPassword)).Append("; asymmetric-key-alias: ").Append(asymmetricKeyAlias);
            // The keystore password, machine instance id and node id are added only when non-null,
            // so their labels disappear entirely when unset.
            if (keystorePassword != null)
            {
                sb.Append("; keyStorePassword: ").Append(maskSecret(keystorePassword));
            }
            if (machineInstanceID != null)
            {
                sb.Append(";").Append(" Machine Instance ID: ").Append(machineInstanceID);
            }
            if (nodeID != null)
            {
                sb.Append(";").Append(" Node ID: ").Append(nodeID);
            }
            return sb.ToString();
        }
        public virtual string getKeystoreFileName()
        {
            return keystoreFileName;
        }
        public virtual void setKeystoreFileName(string keystoreFileName)
        {
            this.keystoreFileName = keystoreFileName;
        }
        public virtual string getKeystorePassword()
        {
            return keystorePassword;
        }
        public virtual void setKeystorePassword(string keystorePassword)
        {
            this.keystorePassword = keystorePassword;
        }
        public virtual string getCredentialStoreFileName()
        {
            return credentialStoreFileName;
        }
        public virtual void setCredentialStoreFileName(string credentialStoreFileName)
        {
            this.credentialStoreFileName = credentialStoreFileName;
        }
        public virtual string getCredentialStorePassword()
        {
            return credentialStorePassword;
        }
        public virtual void setCredentialStorePassword(string credentialStorePassword)
        {
            this.credentialStorePassword = credentialStorePassword;
        }
        public virtual string getCredentialStoreFormat()
        {
            return credentialStoreFormat;
        }
        public virtual void setCredentialStoreFormat(string credentialStoreFormat)
        {
            this.credentialStoreFormat = credentialStoreFormat;
        }

        public virtual string getAsymmetricKeysStoreFilename()
        {
            return asymmetricKeysStoreFilename;
        }

        public virtual void setAsymmetricKeysStoreFilename(string asymmetricKeysStoreFilename)
        {
            this.asymmetricKeysStoreFilename = asymmetricKeysStoreFilename;
        }

        public virtual string getAsymmetricKeysStorePassword()
        {
            return asymmetricKeysStorePassword;
        }

        public virtual void setAsymmetricKeysStorePassword(string asymmetricKeysStorePassword)
        {
            this.asymmetricKeysStorePassword = asymmetricKeysStorePassword;
        }

        public virtual string getAsymmetricKeyPassword()
        {
            return asymmetricKeyPassword;
        }

        public virtual void setAsymmetricKeyPassword(string asymmetricKeyPassword)
        {
            this.asymmetricKeyPassword = asymmetricKeyPassword;
        }

        public virtual string getAsymmetricKeyAlias()
        {
            return asymmetricKeyAlias;
        }

        public virtual void setAsymmetricKeyAlias(string asymmetricKeyAlias)
        {
            this.asymmetricKeyAlias = asymmetricKeyAlias;
        }

        /// <summary>
        /// Stores the ordinal form that getValidation converts back and that mergeNewAgentIdentity
        /// compares against UNSPECIFIED.
        /// </summary>
        public virtual void setValidation(TrustManagerShouldDoDefaultValidation? validation)
        {
            this.validation = com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)validation);
        }

        /// <summary>
        /// Turns the stored ordinal back into the enum by its position in the value list. This
        /// relies on getOrdinal and getValues using the same ordering.
        /// </summary>
        public virtual TrustManagerShouldDoDefaultValidation? getValidation()
        {
            return com.alvirel.ee.util.enums.EnumHelper.getValues<TrustManagerShouldDoDefaultValidation>(typeof(TrustManagerShouldDoDefaultValidation))[validation];
        }

        /// <summary>
        /// This method merges the newAgentIdentity into this agent identity.
        /// It overrides the values with values found in the new agent identity
        /// if the current values found in the current agent identity are null or empty </summary>
        /// <param name="newAgentIdentity"> </param>
        public virtual void mergeNewAgentIdentity(AgentIdentity newAgentIdentity)
        {
            if (StringOperations.isEmpty(controllerHost))
            {
                controllerHost = newAgentIdentity.controllerHost;
            }
            if (StringOperations.isEmpty(machineInstanceID))
            {
                machineInstanceID = newAgentIdentity.machineInstanceID;
            }
            if (StringOperations.isEmpty(nodeID))
            {
                nodeID = newAgentIdentity.nodeID;
            }
            if (StringOperations.isEmpty(componentID))
            {
                componentID = newAgentIdentity.componentID;
            }
            if (controllerPort <= 0)
            {
                controllerPort = newAgentIdentity.controllerPort;
            }
            if (StringOperations.isEmpty(keystorePassword))
            {
                keystorePassword = newAgentIdentity.keystorePassword;
            }
            if (StringOperations.isEmpty(authToken))
            {
                authToken = newAgentIdentity.authToken;
            }
            if (StringOperations.isEmpty(userName))
            {
                userName = newAgentIdentity.userName;
            }
            // ADBoolean is a reference type, so after this copy both identities point to the same
            // flag object.
            if (controllerSSLEnabled == null)
            {
                controllerSSLEnabled = newAgentIdentity.controllerSSLEnabled;
            }
            if (useEncryptedCredentials == null)
            {
                useEncryptedCredentials = newAgentIdentity.useEncryptedCredentials;
            }
            if (useSslClientAuth == null)
            {
                useSslClientAuth = newAgentIdentity.useSslClientAuth;
            }
            if (StringOperations.isEmpty(keystoreFileName))
            {
                keystoreFileName = newAgentIdentity.keystoreFileName;
            }
            if (StringOperations.isEmpty(credentialStorePassword))
            {
                credentialStorePassword = newAgentIdentity.credentialStorePassword;
            }
            if (StringOperations.isEmpty(credentialStoreFormat))
            {
                credentialStoreFormat = newAgentIdentity.credentialStoreFormat;
            }
            if (StringOperations.isEmpty(credentialStoreFileName))
            {
                credentialStoreFileName = newAgentIdentity.credentialStoreFileName;
            }
            if (StringOperations.isEmpty(asymmetricKeysStorePassword))
            {
                asymmetricKeysStorePassword = newAgentIdentity.asymmetricKeysStorePassword;
            }
            if (StringOperations.isEmpty(asymmetricKeyPassword))
            {
                asymmetricKeyPassword = newAgentIdentity.asymmetricKeyPassword;
            }
            if (StringOperations.isEmpty(asymmetricKeyAlias))
            {
                asymmetricKeyAlias = newAgentIdentity.asymmetricKeyAlias;
            }
            if (StringOperations.isEmpty(asymmetricKeysStoreFilename))
            {
                asymmetricKeysStoreFilename = newAgentIdentity.asymmetricKeysStoreFilename;
            }
            // UNSPECIFIED doubles as "not set", so an explicitly chosen UNSPECIFIED can be replaced by the other
            // identity's validation.
            if (validation == com.alvirel.ee.util.enums.EnumHelper.getOrdinal((int)TrustManagerShouldDoDefaultValidation.UNSPECIFIED))
            {
                validation = newAgentIdentity.validation;
            }
        }

        /// <summary>
        /// True only when every field except agentID and validation is filled. Strings must be
        /// non-empty, the port must be above zero and all three flags must be non-null; a flag
        /// holding false still passes.
        /// </summary>
        public virtual bool isComplete()
        {
            return !StringOperations.isEmpty(controllerHost) && !StringOperations.isEmpty(machineInstanceID) && !StringOperations.isEmpty(nodeID) && !StringOperations.isEmpty(componentID) && controllerPort > 0 && !StringOperations.isEmpty(keystorePassword) && !StringOperations.isEmpty(authToken) && !StringOperations.isEmpty(userName) && controllerSSLEnabled != null && useEncryptedCredentials != null && useSslClientAuth != null && !StringOperations.isEmpty(keystoreFileName) && !StringOperations.isEmpty(credentialStorePassword) && !StringOperations.isEmpty(credentialStoreFileName) && !StringOperations.isEmpty(credentialStoreFormat) && !StringOperations.isEmpty(asymmetricKeysStorePassword) && !StringOperations.isEmpty(asymmetricKeyPassword) && !StringOperations.isEmpty(asymmetricKeyAlias) && !StringOperations.isEmpty(asymmetricKeysStoreFilename);
        }
    }
}
