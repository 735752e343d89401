/*
 * Builds the type name for a primitive signature element, such as ELEMENT_TYPE.I4, by looking it
 * up in a fixed table of System type names. TypeSimple must be called first: it checks the element
 * type against the table and stores it, and Construct then returns the mapped name.
 */
using AlviRel.Common.Utilities.Metadata;
using System;
using System.Collections.Generic;

namespace AlviRel.Agent.Utility.ProfilerNameBuilder
{
    internal class SimpleTypeBuilder : TypeBuilder
    {
        /// <summary>
        /// Only these seventeen primitives are accepted. Class, value type, array, pointer,
        /// function pointer and generic elements are handled by the other builders chosen in
        /// TypeBuilder.
        /// </summary>
        private static Dictionary<ELEMENT_TYPE, string> _PrimitiveTypes = new Dictionary<ELEMENT_TYPE, string>
        {                      { ELEMENT_TYPE.VOID, "System.Void" },
                               { ELEMENT_TYPE.BOOLEAN, "System.Boolean" },
                               { ELEMENT_TYPE.CHAR, "System.Char" },
                               { ELEMENT_TYPE.I1, "System.SByte" },
                               { ELEMENT_TYPE.U1, "System.Byte" },
                               { ELEMENT_TYPE.I2, "System.Int16" },
                               { ELEMENT_TYPE.U2, "System.UInt16" },
                               { ELEMENT_TYPE.I4, "System.Int32" },
                               { ELEMENT_TYPE.U4, "System.UInt32" },
                               { ELEMENT_TYPE.I8, "System.Int64" },
                               { ELEMENT_TYPE.U8, "System.UInt64" },
                               { ELEMENT_TYPE.R4, "System.Single" },
                               { ELEMENT_TYPE.R8, "System.Double" },
                               { ELEMENT_TYPE.STRING, "System.String" },
                               { ELEMENT_TYPE.OBJECT, "System.Object" },
                               { ELEMENT_TYPE.I, "System.IntPtr" },
                               { ELEMENT_TYPE.U, "System.UIntPtr" }
        };

        private ELEMENT_TYPE _simpleType;

        public SimpleTypeBuilder(SignatureBuilder parent) : base(parent)
        {
        }

        public override string Construct()
        {
            // The lookup relies on TypeSimple having stored a recognised element type. Otherwise
            // it uses the enum's default value.
            return _PrimitiveTypes[_simpleType];
        }

        public override SignatureBuilder TypeSimple(ELEMENT_TYPE elementType)
        {
            if (!_PrimitiveTypes.ContainsKey(elementType))
            {
                // An element type outside the table is rejected here, when it is set, rather than
                // later in Construct.
                throw new InvalidOperationException(string.Format("Simple type {0} not recognized as a simple type.", elementType));
            }

            _simpleType = elementType;
            // The builder returns itself, so TypeSimple(ELEMENT_TYPE.R8) followed by Construct()
            // yields "System.Double".
            return this;
        }
    }
}
