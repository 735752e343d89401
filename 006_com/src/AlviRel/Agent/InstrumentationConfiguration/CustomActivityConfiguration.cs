/*
 * Turns XML activity definitions into a list of custom activity definitions. Activity elements are
 * copied into a fresh document under an "activities" root. Instrumentation nodes under producer
 * and consumer elements, whether direct or inside correlation, each become a definition flagged as
 * producer or consumer. Definitions accumulate in one list across every Build call on the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using AlviRel.Agent.Conf;
using AlviRel.Agent.Interceptors;
using AlviRel.Shared;

namespace AlviRel.Agent.InstrumentationConfiguration
{
    public class CustomActivityConfiguration
    {
        private readonly List<CustomActivityDefinition> _definitions;

        internal List<CustomActivityDefinition> Definitions
        {
            get { return _definitions; }
        }

        internal CustomActivityConfiguration()
        {
            _definitions = new List<CustomActivityDefinition>();
        }

        internal XmlDocument Build(IEnumerable<XmlElement> activityElements)
        {
            // Without a resolver, external DTDs and entities referenced by the XML are not
            // fetched.
            var doc = new XmlDocument { XmlResolver = null };
            var root = doc.CreateElement("activities");

            foreach (var node in activityElements)
                root.AppendChild(doc.ImportNode(node, true));

            doc.AppendChild(root);
            ProcessInternal(doc);
            return doc;
        }

        internal XmlDocument Build(XmlDocument doc)
        {
            // A document whose root is not named "activities" is rejected with an exception.
            XmlElement actRootElem = doc.SelectSingleNode("activities") as XmlElement;
            if (actRootElem == null)
            {
                throw new Exception("Could not find <activities> root element in custom correlation config.");
            }

            var activityElements = new List<XmlElement>();
            // Comments, text and other non-element children are skipped.
            foreach (XmlNode activityNode in actRootElem.ChildNodes)
                if (activityNode is XmlElement)
                    activityElements.Add(activityNode as XmlElement);

            return Build(activityElements);
        }

        private void ProcessInternal(XmlDocument doc)
        {
            var instrumentationPointNodes = doc.SelectNodes("activities/producer/instrumentation");
            AddPocoMethodDefinitions(instrumentationPointNodes, true);

            instrumentationPointNodes = doc.SelectNodes("activities/producer/correlation/instrumentation");
            AddPocoMethodDefinitions(instrumentationPointNodes, true);

            // Consumers carrying either multithreaded-transaction attribute produce no definitions
            // here.
            instrumentationPointNodes = doc.SelectNodes("activities/consumer[not(@start-multithreaded-transaction) and not(@end-multithreaded-transaction)]/instrumentation");
            AddPocoMethodDefinitions(instrumentationPointNodes, false);

            instrumentationPointNodes = doc.SelectNodes("activities/consumer[not(@start-multithreaded-transaction) and not(@end-multithreaded-transaction)]/correlation/instrumentation");
            AddPocoMethodDefinitions(instrumentationPointNodes, false);
        }

        private void AddPocoMethodDefinitions(XmlNodeList rules, bool producer = false)
        {
            if (rules == null)
            {
                return;
            }

            foreach (XmlNode rule in rules)
            {
                var activity = CustomActivityDefinitionFactory.BuildDefinitionAndGenerateId(rule);
                // The producer flag is applied after the factory builds the definition, overriding
                // whatever it set.
                activity.IsProducerDefinition = producer;

                _definitions.Add(activity);
            }
        }
    }
}
