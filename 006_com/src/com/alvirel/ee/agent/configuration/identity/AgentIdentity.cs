/*
 * Holds the connection and credential settings an agent uses to reach a controller: host, port,
 * SSL flag and validation mode, user, tokens, keystore and credential-store details. A partly
 * filled instance is built by one of the constructors or the setters, then mergeNewAgentIdentity
 * copies in values only for fields still unset, and isComplete reports whether every required
 * field now has a value. Every field is volatile, so each single read or write is seen across
 * threads, but merge, isComplete and ToString read many fields without a lock.
 */
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.stringop;
using System;
using System.Linq;
using System.Text;
namespace com.alvirel.ee.agent.configuration.identity

{
public class AgentIdentity
{
    private volatile string controllerHost;
    private volatile string machineInstanceID;

    private volatile String agentID;
    private volatile string nodeID;
    private volatile string componentID;
    private volatile String authToken;

    private volatile int controllerPort;
    private volatile string userName;
    /// <summary>
    /// Null means the SSL flag is unset; merge fills it and isComplete fails while it stays null.
    /// </summary>
    private volatile NullableBool controllerSSLEnabled;
    private volatile string keystoreFileName;

    private volatile string keystorePassword;
    private volatile string credentialStoreFileName;
    private volatile string credentialStorePassword;
    private volatile NullableBool useEncryptedCredentials ;
    /// <summary>
    /// Stored as the int from EnumUtils.ordinal rather than as the enum, and getValidation turns it
    /// back by indexing EnumUtils.enumValues, so those two helpers must order SSLValidation the
    /// same way; the Inherit default doubles as the "unset" marker in merge.
    /// </summary>
    private volatile int validation = com.alvirel.ee.util.enums.EnumUtils.ordinal((int)SSLValidation.Inherit);



    /// <summary>
    /// The password argument is stored as the keystore password. setValidation reads
    /// validation.Value, so passing null here throws InvalidOperationException.
    /// </summary>
    public AgentIdentity(string controllerHost, string machineInstanceID, int controllerPort, string userName, string password, NullableBool controllerSSLEnabled, System.Nullable<com.alvirel.ee.util.httpclient.SSLValidation> validation)
    {
        this.controllerHost = controllerHost;
        this.machineInstanceID = machineInstanceID;
        this.controllerPort = controllerPort;
        this.userName = userName;
        this.keystorePassword = password;
        this.controllerSSLEnabled = controllerSSLEnabled;
        setValidation(validation);
    }

    /// <summary>
    /// Leaves validation at its Inherit default and every other field null, so the SSL flag and
    /// encryption choice stay unset until set or merged.
    /// </summary>
    public AgentIdentity(string controllerHost, string machineInstanceID, int controllerPort)
    {
        this.controllerHost = controllerHost;
        this.machineInstanceID = machineInstanceID;
        this.controllerPort = controllerPort;
    }

    /// <summary>
    /// Delegates with a null machine instance id, which isComplete rejects until it is set or
    /// merged in.
    /// </summary>
    public AgentIdentity(string controllerHost, int controllerPort) : this(controllerHost, null, controllerPort)
    {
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
    /// <para>A mutable form of Nullable Boolean. A NULL value is equivalent to an unset controller SSL enabled flag</para>
    /// </summary>
    public virtual NullableBool isControllerSSLEnabled()
    {
        return controllerSSLEnabled;
    }

    public virtual void setControllerSSLEnabled(NullableBool controllerSSLEnabled)
    {
        this.controllerSSLEnabled = controllerSSLEnabled;
    }

    /// <summary>
    /// Returns the same field as isControllerSSLEnabled.
    /// </summary>
    public virtual NullableBool getControllerSSLEnabled()
    {
        return controllerSSLEnabled;
    }

    /// <summary>
    /// Collapses the unset case to false, so callers cannot tell "not configured" from "explicitly
    /// off" here; getUseEncryptedCredentials keeps the null.
    /// </summary>
    public virtual bool getUseEncryptedCredentialsPrimitive()
    {
        if (null == useEncryptedCredentials)
        {
            return false;
        }
        else
        {
            return useEncryptedCredentials.getAsBoolean();
        }
    }

    /// <summary>
    /// Always wraps the value, so after this call the field is never null again.
    /// </summary>
    public virtual void setUseEncryptedCredentials(bool useEncryptedCredentials)
    {
        this.useEncryptedCredentials = new NullableBool(useEncryptedCredentials);
    }

    public virtual NullableBool getUseEncryptedCredentials()
    {
        return useEncryptedCredentials;
    }


    /// <summary>
    /// Multi-line dump for logs: passwords never appear as text, the credential store line is
    /// always present but empty when unset, and the keystore password, machine instance id and node
    /// id lines appear only when non-null; agent id, auth token, user name, component id and
    /// validation are not printed.
    /// </summary>
    public override string ToString()
    {
        StringBuilder s = new StringBuilder();
        s.Append("Controller Host: ").Append(controllerHost);
        s.Append("\nController Port: ").Append(controllerPort);
        s.Append("\nController SSL: ").Append(controllerSSLEnabled);
        s.Append("\nKeystore File Name: ").Append(keystoreFileName);
        s.Append("\nUse Encrypted Credentials: ").Append(useEncryptedCredentials);
        s.Append("\nCredential Store File Name: ").Append(credentialStoreFileName);
        s.Append("\nCredential Store Password: ").Append(credentialStorePassword == null ? "" : "REDACTED");
        if (keystorePassword != null)
        {
            s.Append("\nPassword: ").Append("REDACTED");
        }
        if (machineInstanceID != null)
        {
            s.Append("\nMachine Instance Id: ").Append(machineInstanceID);
        }
        if (nodeID != null)
        {
            s.Append("\nNode Id: ").Append(nodeID);
        }
        return s.ToString();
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

    /// <summary>
    /// Requires a non-null argument, because .Value throws InvalidOperationException on null.
    /// </summary>
    public virtual void setValidation(System.Nullable<com.alvirel.ee.util.httpclient.SSLValidation> validation)
    {
        this.validation = com.alvirel.ee.util.enums.EnumUtils.ordinal((int)validation.Value);
    }

    public virtual System.Nullable<com.alvirel.ee.util.httpclient.SSLValidation> getValidation()
    {
        // Returns the enum at index validation of the array from enumValues; an int out of that
        // array's range throws IndexOutOfRangeException.
        return new System.Nullable<com.alvirel.ee.util.httpclient.SSLValidation>(com.alvirel.ee.util.enums.EnumUtils.enumValues<com.alvirel.ee.util.httpclient.SSLValidation>(typeof(com.alvirel.ee.util.httpclient.SSLValidation))[validation]);
    }

    /// <summary>
    /// Fills in the entries of this AgentIdentity that are not yet set with the values from newAgentIdentity.
    /// </summary>
    /// <param name="newAgentIdentity"> </param>
    public virtual void mergeNewAgentIdentity(AgentIdentity newAgentIdentity)
    {

        // Each field is filled from newAgentIdentity only when it counts as unset: strings that
        // StringUtils.isEmpty reports as empty, a port of zero or less, null NullableBool values,
        // or validation equal to Inherit. Example: host "a" and port 0 merged with host "b" and
        // port 8090 keeps host "a" and takes port 8090. Values already present are never
        // overwritten, and agentID is not merged at all.
        if (StringUtils.isEmpty(controllerHost))
        {
            controllerHost = newAgentIdentity.controllerHost;
        }
        if (StringUtils.isEmpty(machineInstanceID))
        {
            machineInstanceID = newAgentIdentity.machineInstanceID;
        }
        if (StringUtils.isEmpty(nodeID))
        {
            nodeID = newAgentIdentity.nodeID;
        }
        if (StringUtils.isEmpty(componentID))
        {
            componentID = newAgentIdentity.componentID;
        }
        if (controllerPort <= 0)
        {
            controllerPort = newAgentIdentity.controllerPort;
        }
        if (StringUtils.isEmpty(keystorePassword))
        {
            keystorePassword = newAgentIdentity.keystorePassword;
        }
        if (StringUtils.isEmpty(authToken))
        {
            authToken = newAgentIdentity.authToken;
        }
        if (StringUtils.isEmpty(userName))
        {
            userName = newAgentIdentity.userName;
        }
        if (null == controllerSSLEnabled)
        {
            controllerSSLEnabled = newAgentIdentity.controllerSSLEnabled;
        }
        if (useEncryptedCredentials == null)
        {
            useEncryptedCredentials = newAgentIdentity.useEncryptedCredentials;
        }
        if (StringUtils.isEmpty(keystoreFileName))
        {
            keystoreFileName = newAgentIdentity.keystoreFileName;
        }
        if (StringUtils.isEmpty(credentialStorePassword))
        {
            credentialStorePassword = newAgentIdentity.credentialStorePassword;
        }
        if (StringUtils.isEmpty(credentialStoreFileName))
        {
            credentialStoreFileName = newAgentIdentity.credentialStoreFileName;
        }
        // Inherit counts as unset, so a caller cannot keep Inherit on purpose when the other
        // identity names a concrete mode.
        if (validation == com.alvirel.ee.util.enums.EnumUtils.ordinal((int)SSLValidation.Inherit))
        {
            validation = newAgentIdentity.validation;
        }

    }

    /// <summary>
    /// Returns true if given AgentIdentity instance is complete, that is all its connection and credential settings are set.
    /// </summary>
    public virtual bool isComplete()
    {
        // Checks the same fields merge fills, except validation, which may legitimately stay
        // Inherit; agentID is not required. The first unset field found returns false.
        if (StringUtils.isEmpty(controllerHost))
        {
            return false;
        }
        if (StringUtils.isEmpty(machineInstanceID))
        {
            return false;
        }
        if (StringUtils.isEmpty(nodeID))
        {
            return false;
        }
        if (StringUtils.isEmpty(componentID))
        {
            return false;
        }
        // Port must be at least 1, matching merge's rule that 0 or below means unset.
        if (controllerPort < 1)
        {
            return false;
        }
        if (StringUtils.isEmpty(keystorePassword))
        {
            return false;
        }
        if (StringUtils.isEmpty(authToken))
        {
            return false;
        }
        if (StringUtils.isEmpty(userName))
        {
            return false;
        }
        if (null == controllerSSLEnabled)
        {
            return false;
        }
        if (null == useEncryptedCredentials)
        {
            return false;
        }
        if (StringUtils.isEmpty(keystoreFileName))
        {
            return false;
        }
        if (StringUtils.isEmpty(credentialStorePassword))
        {
            return false;
        }
        if (StringUtils.isEmpty(credentialStoreFileName))
        {
            return false;
        }
        return true;
    }
}

}
