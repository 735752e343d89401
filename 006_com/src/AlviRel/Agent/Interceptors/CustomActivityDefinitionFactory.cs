/*
 * Turns custom activity XML rule elements into CustomActivityDefinition objects. One path assigns
 * a fresh id and writes it into the element's transformationId attribute; the other reads back an
 * id written there earlier. Both paths use the private overload that parses the element.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using System.Globalization;
using System.Xml;

namespace AlviRel.Agent.Interceptors
{
    internal class CustomActivityDefinitionFactory
    {
        private const string IdAttributeName = "transformationId";
        private static int _definitionCount = 0;

        public static CustomActivityDefinition BuildDefinitionAndGenerateId(XmlNode rule)
        {
            if (!(rule is XmlElement element))
            {
                return null;
            }

            // Ids come from a static counter starting at 0, so the first element gets 0 and leaves
            // the counter at 1. A node that is not an element has already returned null and takes
            // no number.
            var id = _definitionCount++;
            element.SetAttribute(IdAttributeName, id.ToString(CultureInfo.InvariantCulture));

            return BuildDefinition(element, id);
        }

        public static CustomActivityDefinition BuildDefinition(XmlNode rule)
        {
            if (!(rule is XmlElement element))
            {
                return null;
            }

            // int.Parse throws if the attribute is absent or not an integer, so the element should
            // have passed through BuildDefinitionAndGenerateId first.
            var id = int.Parse(element.GetAttribute(IdAttributeName));

            return BuildDefinition(element, id);
        }

        private static CustomActivityDefinition BuildDefinition(XmlElement element, int id)
        {
            var pojo = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity.CustomActivityXmlConfigParserHelper.parseInstrumentationConfig(new com.alvirel.org.w3c.dom.Element(element));
            return new CustomActivityDefinition(id, pojo);
        }
    }
}
