/*
 * Builds the agent's resolver chain and returns it together with two feature flags.
 * getAgentResolverState computes the orchestration flag first and passes it into the
 * virtualization check, which defaults to on when orchestration is on, so these two calls must run
 * in this order. When virtualization is on, a group of four resolvers is added to the
 * AgentResolver before the standard group built by Resolvers. Both flag checks walk the given
 * config paths in order, stop at the first file that yields a value, and treat any exception as
 * false.
 */
namespace com.alvirel.ee.agent.configuration.identity
{
    using System;
    using System.IO;
    using com.alvirel.ee.agent.resolver;
    using xmldoc = com.alvirel.ee.util.xml.vv;
    using com.alvirel.ee.util.logging;
    using com.alvirel.ee.util.xml;
    using com.alvirel.ee.util.system;
    using com.alvirel.ee.util.stringop;
    using com.alvirel.org.w3c.dom;

    public class AgentResolverUtil : TagNames
    {
        /// <summary>
        /// Builds the group that is added on every call. Four of its resolvers receive the same
        /// config path array, so one or two files can be passed.
        /// </summary>
        private static ResolverGroup Resolvers(vr logger, oa selfServiceNameProvider, params string[] configFilePaths)
        {
            ResolverGroup group = new ResolverGroup(logger);
            group.addResolver(new DefaultControllerInfoResolver(logger));
            group.addResolver(new DefaultHostIdentifierResolver(logger, configFilePaths));
            group.addResolver(new DefaultIPAddressResolver(logger));
            group.addResolver(new DefaultAgentAccountInfoResolver(logger));
            group.addResolver(new FullAgentRegistrationInfoResolver(logger, selfServiceNameProvider, configFilePaths));
            group.addResolver(new XMLIdentityManager(logger, configFilePaths));
            group.addResolver(new XMLAgentAccountInfoResolver(logger, configFilePaths));
            return group;
        }

        /// <summary>
        /// Passes no self-service name provider and no global controller file, so only
        /// configFilePath is consulted, both by the flag checks and by Resolvers.
        /// </summary>
        public static AgentResolverState getAgentResolverState(vr logger, string configFilePath)
        {
            AgentResolverState state = getAgentResolverState(logger, configFilePath, null, null);
            return state;
        }
        
        public static AgentResolverState getAgentResolverState(vr logger, string configFilePath, oa selfServiceNameProvider, string globalControllerConfigFile)
        {   
            AgentResolver agentResolver = new AgentResolver();
                        
            bool orchestrationEnabled;
            // Computed first because the virtualization check below depends on this result.
            orchestrationEnabled = IsOrchestrationEnabled(logger, configFilePath, globalControllerConfigFile);                        
            
            bool virtualizationResolversEnabled;
            virtualizationResolversEnabled = IsVirtualizationResolversEnabled(orchestrationEnabled, logger, configFilePath, globalControllerConfigFile);

            // This group is added to agentResolver before group2, so it is registered first.
            if (virtualizationResolversEnabled)
            {
                ResolverGroup group1;
                group1 = new ResolverGroup(logger);
                group1.addResolver(new CloudInstanceIPAddressResolver(logger));
                group1.addResolver(new AWSResolver(logger));
                group1.addResolver(new CloudResolver(logger));
                group1.addResolver(new VMWareResolver(logger));
                
                agentResolver.addResolverGroup(group1);
                logger.debug("Virtualization resolvers added.");
            }

            ResolverGroup group2;
            // A null global file is left out rather than passed, so Resolvers receives one path
            // instead of a null entry.
            if (globalControllerConfigFile != null)
            {
                group2 = Resolvers(logger, selfServiceNameProvider, configFilePath, globalControllerConfigFile);
            }
            else
            {
                group2 = Resolvers(logger, selfServiceNameProvider, configFilePath);                
            }
            agentResolver.addResolverGroup(group2);

            AgentResolverState state = new AgentResolverState(agentResolver, orchestrationEnabled, virtualizationResolversEnabled);
                        
            return state;
        }

        /// <summary>
        /// Returns true at once when the property value converts to true. Otherwise it uses the
        /// first ENABLE_ORCHESTRATION value found in the files, in the order given. Example: with
        /// paths (local, global), where local lacks the tag and global holds "true", the loop
        /// reaches global and returns true. No value, or a non-string value, gives false. Text that
        /// Convert.ToBoolean cannot parse throws and ends in the catch, which also gives false.
        /// </summary>
        private static bool IsOrchestrationEnabled(vr logger, params string[] configFilePaths)
        {
            try
            {
                bool orchestrationEnabled = System.Convert.ToBoolean(dd.oo(AgentSystemProperties.ALVIREL_AGENT_ENABLE_ORCHESTRATION_SYS_PROP));

                if (orchestrationEnabled)
                {
                    return true;
                }

                object tempObject = null;

                for (int i = 0; i < configFilePaths.Length; i++)
                {
                    string configFilePath = configFilePaths[i];

                    // The single-path overload passes a null global file, so null entries are
                    // skipped here.
                    if (configFilePath == null)
                        continue;

                    // Paths that do not exist are skipped without error.
                    if (Directory.Exists(configFilePath) || File.Exists(configFilePath))
                    {
                        uv configDoc = (uv)xmldoc.bb(new AlviRel.Utils.Wrappers.by(configFilePath));
                        tempObject = xmldoc.e(configDoc.gg(), TagNames.ENABLE_ORCHESTRATION);
                        // Stops at the first file that has the tag, so earlier paths take
                        // precedence over later ones.
                        if (tempObject != null)
                            break;
                    }
                }

                if (tempObject is string)
                {
                    return System.Convert.ToBoolean((string)tempObject);
                }

                return false;
            }
            catch (Exception e)
            {
                logger.error(AlviRel.Coordinator.CoordinatorService.uf.d(7, 1880723826, null) + TagNames.ENABLE_ORCHESTRATION + com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(2L, 5, 1859172426), e);
                return false;
            }
        }

        /// <summary>
        /// With orchestration on, the result is true unless a string value converts to false. With
        /// orchestration off, a missing value gives false, and otherwise the string's boolean value
        /// decides. Example: orchestration true and no value anywhere gives true, and orchestration
        /// false with a value of "true" also gives true.
        /// </summary>
        private static bool IsVirtualizationResolversEnabled(bool orchestrationEnabled, vr logger, params string[] configPaths)
        {
            try
            {
                object tempObject;
                tempObject = dd.oo(AgentSystemProperties.ALVIREL_AGENT_ENABLE_VIRTUALIZATION_RESOLVERS_SYS_PROP);

                // Config files are read only when the property value is not a string, so a
                // property that is set overrides every file.
                if (!(tempObject is string))
                {
                    string localConfigFilePath;
                    for (int i = 0; i < configPaths.Length; ++i)
                    {
                        localConfigFilePath = configPaths[i];

                        if (localConfigFilePath == null)
                            continue;

                        if (!System.IO.Directory.Exists(localConfigFilePath) && !System.IO.File.Exists(localConfigFilePath))
                            continue;

                        uv configDoc = (uv)xmldoc.bb(new AlviRel.Utils.Wrappers.by(localConfigFilePath));
                        tempObject = xmldoc.e(configDoc.gg(), TagNames.ENABLE_VIRTUALIZATION_RESOLVERS);

                        // Leaves the loop at the first file whose value passes this check. If no
                        // file does, tempObject keeps the value from the last existing file that
                        // was read.
                        if (!ox.bw(tempObject as string))
                            break;
                    }
                }

                // A missing or non-string value counts as enabled here. Only an explicit string
                // that converts to false turns it off.
                if (orchestrationEnabled && (!(tempObject is string) || System.Convert.ToBoolean((string)tempObject)))
                {
                    logger.info(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(2L, 2, 1859173322));
                    return true;
                }

                if (tempObject == null)
                {
                    logger.info(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(10L, 4, 543344880));
                    return false;
                }

                // Reached only when orchestration is off and the value is non-null. A non-string
                // value makes the cast throw, and like unparsable text, it ends in the catch and
                // returns false.
                if (System.Convert.ToBoolean((string)tempObject))
                {
                    logger.info(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(5, 847573767, typeof(com.alvirel.ee.util.sql.BaseTokenizer), 'q'));
                    return true;
                }
                else
                {
                    logger.info(com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ty.j(null, 14, 6, 1277671838));
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any failure, whether in reading a file or in converting the value, disables the
                // virtualization resolvers.
                logger.error(com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(5L, 2, 1859172401) + TagNames.ENABLE_VIRTUALIZATION_RESOLVERS + com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.percentiles.ha.p(13L, 1, 1859172430), e);
                return false;
            }
        }

        /// <summary>
        /// Carries the built resolver and the two flags computed for it. Nothing in this class
        /// changes them after construction.
        /// </summary>
        public class AgentResolverState
        {
            private readonly AgentResolver agentResolver;
            private bool orchestrationEnabled;
            private bool virtualizationResolversEnabled;
            public AgentResolverState(AgentResolver agentResolver, bool orchestrationEnabled, bool virtualizationResolversEnabled)
            {
                this.agentResolver = agentResolver;
                this.orchestrationEnabled = orchestrationEnabled;
                this.virtualizationResolversEnabled = virtualizationResolversEnabled;
            }
            
            public virtual AgentResolver getAgentResolver()
            {
                return agentResolver;
            }
            
            public virtual bool isOrchestrationEnabled()
            {
                return orchestrationEnabled;
            }
            
            public virtual bool isVirtualizationResolversEnabled()
            {
                return virtualizationResolversEnabled;
            }
        }
    }
}
