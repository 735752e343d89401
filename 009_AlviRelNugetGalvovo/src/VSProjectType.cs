/*
 * Decides whether a Visual Studio project is a web project. The kind GUID is checked first.
 * Failing that, the project file's XML is searched for a ProjectTypeGuids entry listed in the
 * fixed table.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace AlviRel.Nuget.Galvovo
{
    class VSProjectType
    {
        /// <summary>
        /// Matches are by GUID value, so letter case and surrounding braces in the input don't
        /// matter. The name strings are never read by this class.
        /// </summary>
        private static readonly Dictionary<Guid, string> SupportedProjectTypes =
            new Dictionary<Guid, string>
            {
                {new Guid("603C0E0B-DB56-11DC-BE95-000D561079B0"), "AspNetMvc1"},
                {new Guid("F85E285D-A4E0-4152-9332-AB1D724D3325"), "AspNetMvc2"},
                {new Guid("E53F8FEA-EAE0-44A6-8774-FFD645390401"), "AspNetMvc3"},
                {new Guid("E3E379DF-F4C6-4180-9B81-6769533ABE47"), "AspNetMvc4"},
                {new Guid("349C5851-65DF-11DA-9384-00065B846F21"), "AspNetMvc5"},
                {new Guid("E24C65DC-7377-472B-9ABA-BC803B73C61A"), "WebSite"},
            };

        public static bool IsWebProject(string vsProjectPath, string kind)
        {
            Guid kindGuid;
            // A recognised kind returns before the file is opened, so the path may be empty or
            // missing in that case.
            if (!string.IsNullOrEmpty(kind) && Guid.TryParse(kind, out kindGuid) && SupportedProjectTypes.ContainsKey(kindGuid))
            {
                return true;
            }
            if (string.IsNullOrEmpty(vsProjectPath))
            {
                return false;
            }

            //Parse the Xml and iterate on all atributes to see if its Web Project
            //     <ProjectTypeGuids>{F85E285D-A4E0-4152-9332-AB1D724D3325};{349c5851-65df-11da-9384-00065b846f21};{fae04ec0-301f-11d3-bf4b-00c04f79efbc}</ProjectTypeGuids>
            //     <ProjectTypeGuids>{E24C65DC-7377-472B-9ABA-BC803B73C61A}</ProjectTypeGuids>

            XDocument doc = XDocument.Load(vsProjectPath, LoadOptions.PreserveWhitespace);
            if (doc.Root == null)
            {
                return false;
            }
            // Element names are built in the root's namespace, so ProjectTypeGuids is found
            // whether or not the project declares the MSBuild xmlns.
            string ns = doc.Root.Name.Namespace.NamespaceName;

            foreach (var element in doc.Root.Descendants(XName.Get("ProjectTypeGuids", ns)))
            {
                if (element != null && !string.IsNullOrEmpty(element.Value))
                {
                    // For
                    // "{F85E285D-A4E0-4152-9332-AB1D724D3325};{fae04ec0-301f-11d3-bf4b-00c04f79efbc}"
                    // the first part matches and returns true. Empty parts from a trailing ';' are
                    // skipped.
                    var guids = element.Value.Split(new[]{';'});
                    foreach (var guid in guids)
                    {
                        Guid projectGuid;
                        if (!string.IsNullOrEmpty(guid) && Guid.TryParse(guid, out projectGuid) &&
                            SupportedProjectTypes.ContainsKey(projectGuid))
                        {
                            return true;
                        }
                    }
                }
            }
            // Reached when no ProjectTypeGuids element exists or none of its GUIDs is in the
            // table.
            return false;
        }
    }
}
