/*
 * Resolves the agent's account name and access key by reading a list of XML identity files in
 * order, and stores the result for later retrieval. run does all the work at once: for each
 * existing file it calls getFromFile and keeps the first non-empty name and the first non-empty
 * key, stopping once both are set. The result lives in the shared resolution data.
 * getAgentAccountInfo and resolutionSucceeded therefore give null and false until run has
 * finished. Cancellation and cleanup do nothing.
 */
using System;
using AlviRel.Coordinator.Instrumentors;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.config;
using com.alvirel.ee.controller;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.logging;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;
using AlviRel.Coordinator;

namespace com.alvirel.ee.agent.configuration.identity
{
    public class XMLAgentAccountInfoResolver : IAgentAccountInfoResolver, IResolver, IRunnable
    {
        /// <summary>
        /// Identity file paths, tried in the given order. An earlier file wins for each value
        /// separately.
        /// </summary>
        private readonly string[] agentIdentityFilePath;
        /// <summary>
        /// Holds the logger and the resolved result, shared by run, getFromFile and the getters.
        /// </summary>
        private NServiceBusPublishExitInstrumentor.ResolutionData _mResolutionData = new NServiceBusPublishExitInstrumentor.ResolutionData();

        public XMLAgentAccountInfoResolver(ILogger logger, params string[] identityFilePath)
        {
            agentIdentityFilePath = identityFilePath;
            _mResolutionData.logger = logger;
        }

        public virtual AgentAccountInfo getAgentAccountInfo()
        {
            return _mResolutionData.resolvedInfo;
        }

        public virtual void cancelResolution()
        {
        }

        public virtual void cleanUpAfterRun()
        {
        }

        public virtual string getName()
        {
            return nameof(XMLAgentAccountInfoResolver);
        }

        public virtual bool resolutionSucceeded()
        {
            // Becomes true after any completed run, because run always assigns resolvedInfo, even
            // when it falls back to the default name and has no access key.
            return _mResolutionData.resolvedInfo != null;
        }

        public virtual bool resolveAsync()
        {
            return false;
        }

        public virtual void run()
        {
            _mResolutionData.logger.debug(getName() + " : resolution start");

            // Account name and access key taken from the first identity files that hold them
            string accountName = null;
            string accessKey = null;

            // Example: file A holds only a name and file B holds a name and a key. The name comes
            // from A, the key from B, and the loop then breaks.
            foreach (var ident in agentIdentityFilePath)
            {
                // A null entry fails this type test, so null paths are skipped as well.
                if (ident is string)
                {
                    if (!XMLIdentityManagerHelper.doesFileExist(ident))
                    {
                        continue;
                    }

                    var authDetails = getFromFile(ident);

                    // A value is only filled while still empty, so a later file never overrides
                    // one taken from an earlier file.
                    if (StringUtils.isEmpty(accountName) && !StringUtils.isEmpty(authDetails[0]))
                    {
                        accountName = authDetails[0];
                    }
                    if (StringUtils.isEmpty(accessKey) && !StringUtils.isEmpty(authDetails[1]))
                    {
                        accessKey = authDetails[1];
                    }

                    if (StringUtils.isNotEmpty(accountName) && StringUtils.isNotEmpty(accessKey))
                    {
                        break;
                    }
                }
            }

            // The default name is applied only after every file has been tried. A missing key is
            // logged but stays null and does not stop the result from being created.
            if (StringUtils.isEmpty(accountName))
            {
                _mResolutionData.logger.info(getName() + " : No account name found, using the default account name '" + ControllerConstants.DEFAULT_ACCOUNT_NAME + "'");
                accountName = ControllerConstants.DEFAULT_ACCOUNT_NAME;
            }

            if (StringUtils.isEmpty(accessKey))
            {
                _mResolutionData.logger.info(getName() + " : No account access key found");
            }

            // Create an AgentAccountInfo object that has the account name and access key
            _mResolutionData.resolvedInfo = new AgentAccountInfo(accountName, accessKey, false);

            _mResolutionData.logger.debug(getName() + " : resolution end");
        }

        /// <summary>
        /// Returns a two-element array of account name and access key, and either may be null. A
        /// parse failure is logged and gives both as null, so run just moves on to the next file.
        /// </summary>
        private string[] getFromFile(string filePath)
        {
            Document doc = null;
            String acc = null, pass = null;
            try
            {
                doc = XMLUtils.getParsedDocument(filePath, "agent identity", this._mResolutionData.logger);
            }
            catch (Exception e)
            {
                _mResolutionData.logger.error("Unable to parse the agent identity file", e);
            }

            if (doc != null)
            {
                var ele = doc.getDocumentElement();
                var account = XMLUtils.getElementTextContentWithTraversal(ele, TagNames.ACCOUNT_NAME);
                if (!StringUtils.isEmpty(account))
                {
                    // A value starting with the token prefix is an unreplaced placeholder. The
                    // name falls back to the default here, while a placeholder key below is
                    // dropped and left null.
                    if (account.StartsWith(TagNames.TOKEN))
                    {
                        _mResolutionData.logger.info(getName() + " : Account name " + account + " is an unreplaced token, using the default account name '" + ControllerConstants.DEFAULT_ACCOUNT_NAME + "'");
                        acc = ControllerConstants.DEFAULT_ACCOUNT_NAME;
                    }
                    else
                    {
                        _mResolutionData.logger.info(getName() + " : Found account name '" + account + "'");
                        acc = account;
                    }
                }

                var password = XMLUtils.getElementTextContentWithTraversal(ele, TagNames.ACCOUNT_ACCESS_KEY);
                if (!StringUtils.isEmpty(password))
                {
                    if (password.StartsWith(TagNames.TOKEN))
                    {
                        _mResolutionData.logger.info(getName() + " : Account access key " + password + " is an unreplaced token, ignoring it");
                    }
                    else
                    {
                        // The key itself is masked in the log. Only the fact that one was found is
                        // recorded.
                        _mResolutionData.logger.info(getName() + " : Found account access key '********'");
                        pass = password;
                    }
                }
            }

            return new string[] { acc, pass };
        }
    }
}
