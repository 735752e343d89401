/*
 * Static helpers for reading XML configuration nodes. One helper reads a single attribute and
 * returns null instead of throwing. The others build string, int or long arrays from the "value"
 * attribute of every child node.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace AlviRel.Coordinator.InstrumentationConfiguration {
    public class ConfigurationUtils {
        // Will return null if node is null
        public static string safeGetAttrValue(XmlNode node, string attrName) {
            if (node == null || attrName == null) {
                return null;
            }

            // Returns null both when the node has no attribute collection, as with text nodes, and
            // when the named attribute is absent.
            if (node.Attributes != null && node.Attributes[attrName] != null) {
                return node.Attributes[attrName].Value;
            }

            return null;
        }

        /// <summary>
        /// Every child node, including text and comment nodes, adds one element. A child without a
        /// "value" attribute adds null, so the array length always equals the ChildNodes count.
        /// </summary>
        public static string[] getStringArray(XmlNode node) {
            List<string> retList = new List<string>();
            if (node != null) {
                foreach (XmlNode childNode in node.ChildNodes) {
                    retList.Add(safeGetAttrValue(childNode, "value"));
                }
            }
            return retList.ToArray();
        }

        /// <summary>
        /// Convert.ToInt32(null) is 0, so a child without "value" adds 0. A non-numeric value
        /// throws FormatException out of this method.
        /// </summary>
        public static int[] getIntArray(XmlNode node) {
            List<int> retList = new List<int>();
            if (node != null) {
                foreach (XmlNode childNode in node.ChildNodes) {
                    retList.Add(Convert.ToInt32(safeGetAttrValue(childNode, "value")));
                }
            }
            return retList.ToArray();
        }

        /// <summary>
        /// Follows the same rules as getIntArray but for 64-bit values: a missing "value" becomes 0
        /// and text that is not a number throws.
        /// </summary>
        public static long[] getLongArray(XmlNode node) {
            List<long> retList = new List<long>();
            if (node != null) {
                foreach (XmlNode childNode in node.ChildNodes) {
                    retList.Add(Convert.ToInt64(safeGetAttrValue(childNode, "value")));
                }
            }
            return retList.ToArray();
        }
    }
}
