/*
 * Turns the custom exit point definitions stored per tier and application into DTOs and hands them
 * to the instrumentation manager. Config maps tier name to application name to an XML node.
 * Rebuild walks every node under custom-exit-point-definitions and deserializes each through
 * DtoXmlDeserializer. It keeps one definition per id and notes whether two kept definitions name
 * the same class and method. Results are built in locals and written to the volatile fields only
 * after the walk succeeds, so readers see either the old set or the new one.
 */
using AlviRel.Coordinator.MachineAgent;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using System;
using System.Collections.Generic;
using System.Xml;

namespace AlviRel.Coordinator.InstrumentationConfiguration
{
    public class CustomExitPointConfiguration : ATierBasedConfiguration
    {
        #region Logger

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.bci.CustomExitPointConfiguration");

        #endregion

        #region Fields

        /// <summary>
        /// Set by Rebuild when at least two kept definitions share class name plus method name; it
        /// stays false until the first successful rebuild.
        /// </summary>
        private volatile bool _multipleCepdsWithSameClassAndMethod = false;

        /// <summary>
        /// Keyed by definition id. Rebuild assigns a freshly built dictionary here rather than
        /// editing the current one.
        /// </summary>
        private volatile Dictionary<long, CustomExitPointDefinition> _exitPointDefinitions = new Dictionary<long, CustomExitPointDefinition>();

        #endregion

        #region Constructor

        public CustomExitPointConfiguration(InstrumentationConfiguration root)
            : base(root)
        {
        }

        #endregion

        #region Static Accessor


        /// <summary>
        /// Returns the instance held by the machine agent's current InstrumentationConfiguration,
        /// not one created here.
        /// </summary>
        public static CustomExitPointConfiguration Instance
        {
            get
            {
                return MachineAgentManager.Instance.InstrumentationConfig.CustomExitPointConfig;
            }
        }

        #endregion

        #region Properties

        internal bool MultipleCepdsWithSameClassAndMethod
        {
            get { return _multipleCepdsWithSameClassAndMethod; }
        }

        #endregion

        #region Overwritten operations

        public override void Rebuild()
        {
            var multipleCepdsSameCnMn = false;
            var exitPointDefinitions = new Dictionary<long, CustomExitPointDefinition>();

            try
            {
                // Only the keys matter; the values are null. A key joins class and method name,
                // e.g. class Foo and method Bar give FooBar. Parameter types are not part of it,
                // so overloads count as the same method.
                var uniqueCepdMethods = new Dictionary<string, object>();
                foreach (var tierName in Config.Keys)
                {
                    var appToConfigNode = Config[tierName];
                    foreach (var appName in appToConfigNode.Keys)
                    {
                        // each node called custom-exit-point-definition is parsed to a CustomExitPointDefinition object
                        var nodes = appToConfigNode[appName].SelectNodes("custom-exit-point-definitions/custom-exit-point-definition");
                        if (nodes != null)
                        {
                            foreach (var node in nodes)
                            {
                                var dto = DtoXmlDeserializer.deserializeCustomExitPointDefinition((XmlNode)node);

                                // check for multiple CEPDs defining the same method
                                if (!exitPointDefinitions.ContainsKey(dto.getId()))
                                {
                                    // Only the first node with a given id is kept. Later nodes
                                    // with that id are skipped entirely and take no part in the
                                    // duplicate-method check.
                                    exitPointDefinitions.Add(dto.getId(), dto);

                                    // Once a duplicate is found the flag cannot turn false again,
                                    // so the check stops for the remaining definitions.
                                    if (!multipleCepdsSameCnMn)
                                    {
                                        POJOMethodDefinition instrPoint = dto.getInstrumentationPoint().getMethodDefinition();
                                        // Definitions whose instrumentation point has no method
                                        // definition are left out of the check.
                                        if (instrPoint != null)
                                        {
                                            string key = instrPoint.getClassName() + instrPoint.getMethodName();
                                            if (uniqueCepdMethods.ContainsKey(key))
                                            {
                                                multipleCepdsSameCnMn = true;
                                            }
                                            else
                                            {
                                                uniqueCepdMethods.Add(key, null);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

                // Both fields are assigned only after every node has parsed. An exception anywhere
                // above keeps the previous values and skips the manager update below.
                _multipleCepdsWithSameClassAndMethod = multipleCepdsSameCnMn;
                _exitPointDefinitions = exitPointDefinitions;

                // The manager receives the same dictionary object now held in
                // _exitPointDefinitions.
                CoordinatorService.Instance.ConfManager.InstrumentationManager.UpdateCustomExitPointInstrumentation(_exitPointDefinitions);
            }
            catch (Exception e)
            {
                Log.Warn("Failed to build CEPD dtos: " + e);
            }
        }

        /// <summary>
        /// Returns tier name to application name to XML node, the two-level shape that Rebuild
        /// walks.
        /// </summary>
        public override Dictionary<string, Dictionary<string, XmlNode>> Load()
        {
            return Persistence.LoadCustomExitPointDefinitions();
        }

        public override void Persist()
        {
            Persistence.SaveCustomExitPointDefinitions(Config);
        }

        #endregion  
    }

}
