namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml {
    /// <summary>
    /// Shared by every caller; the compiled transform in xslt is reloaded from disk on each call
    /// and is not guarded against concurrent use.
    /// </summary>
    public static class ConfigTransform {
        private static readonly AlviRel.Log.LazyLogger Log = new("com.alvirel.bci.ConfigTransform");
        /// <summary>
        /// Name of the setting that holds the style sheet path, not the path itself.
        /// </summary>
        public static readonly string XSLT_PATH = "ALVIREL_DOTNET_CONFIG_TRANSFORM";

        public static string ConfigOverridePath {
            get { return com.alvirel.ee.agent.appagent.kernel.DotNetAgent.Configuration.ConfigOverridePath; }
        }

        static System.Xml.Xsl.XslCompiledTransform xslt = new System.Xml.Xsl.XslCompiledTransform();

        // Helper method to wrap the BT XmlDocument in an InstrumentationConfiguration parent node
        private static System.Xml.XmlDocument WrapBtXml(com.alvirel.org.w3c.dom.Document source, string appName, string tierName) {
            // The source document's root element is expected to be the business-transactions node
            // that the style sheet later finds under tier.
            System.Xml.XmlDocument sourceDoc = source.getBaseDoc();
            // Create a new XmlDocument for the wrapped content
            System.Xml.XmlDocument wrappedDoc = new System.Xml.XmlDocument { XmlResolver = null };

            // Create the root InstrumentationConfiguration element
            System.Xml.XmlElement root = wrappedDoc.CreateElement("InstrumentationConfiguration");

            System.Xml.XmlElement application = wrappedDoc.CreateElement("application");
            application.SetAttribute("name", appName);
            System.Xml.XmlElement tier = wrappedDoc.CreateElement("tier");
            tier.SetAttribute("name", tierName);
            // The application element is attached to root before root joins the document, so the
            // finished tree is
            // InstrumentationConfiguration/application/tier/business-transactions.
            root.AppendChild(application);
            application.AppendChild(tier);

            // Import and append the business-transactions node
            System.Xml.XmlNode importedNode = wrappedDoc.ImportNode(sourceDoc.DocumentElement, true);
            tier.AppendChild(importedNode);

            // Append the root to the new document
            wrappedDoc.AppendChild(root);

            return wrappedDoc;
        }

        // Apply the XSLT at xsltPath to the wrapped config and return the resulting business-transactions node
        public static com.alvirel.org.w3c.dom.Document AlterXmlWithXslt(com.alvirel.org.w3c.dom.Document source,
            string xsltPath, string appName, string tierName) {
            // Checked before anything is built, so a missing file fails with the path in the
            // message instead of inside the XSLT loader.
            if (!System.IO.File.Exists(xsltPath))
                throw new System.Exception("XSLT does not exist at: " + xsltPath);

            // Wrap the BT XmlDocument in an InstrumentationConfiguration parent node
            System.Xml.XmlDocument wrappedDoc = WrapBtXml(source, appName, tierName);

            // Load the compiled XSLT
            xslt.Load(xsltPath);
            // Reloading on every call means an edited style sheet takes effect without restarting
            // the agent.
            Log.Debug($"XSLT loaded from: {xsltPath}");

            // Create in-memory stream and writer
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings {
                Indent = true,
                OmitXmlDeclaration = true
            };

            using System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // The writer must be disposed before the stream is read back, because disposing it
            // flushes the buffered output into ms.
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(ms, settings)) {
                // Apply the wrapped XmlDocument
                xslt.Transform(wrappedDoc.CreateNavigator(), writer);
            }

            // Rewind the stream to load the transformed XML
            ms.Position = 0;

            // Load the transformed content into a new XmlDocument
            System.Xml.XmlDocument transformed = new() { XmlResolver = null };
            // The output has to be a single well-formed document; if the style sheet emits several
            // top-level nodes, or only text, this load throws.
            transformed.Load(ms);

            // Extract the <business-transactions> node
            System.Xml.XmlDocument result = new() { XmlResolver = null };

            // The style sheet must keep the full wrapper path; if it renames or drops any level,
            // SelectSingleNode returns null and OuterXml throws a NullReferenceException. Only the
            // first match is kept.
            result.LoadXml(transformed.SelectSingleNode("//InstrumentationConfiguration/application/tier/business-transactions")
                .OuterXml);

            // The application and tier wrappers are removed, so the caller gets back the same
            // shape it passed in.
            return new com.alvirel.org.w3c.dom.Document(result);
        }
    }
}
