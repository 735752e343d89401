/*
 * Base for the builders that render one type inside a signature. CreateTypeBuilder picks the
 * concrete builder for a SigType from a static table and attaches it to the given parent builder.
 */
using AlviRel.Common.Utilities.Metadata;
using System;
using System.Collections.Generic;


namespace AlviRel.Agent.Utility.ProfilerNameBuilder
{
    internal abstract class TypeBuilder : SignatureBuilder
    {
        /// <summary>
        /// Class and ValueType share ClassTypeBuilder, and Array and SzArray share
        /// ArrayTypeBuilder. The two generic variable kinds differ only in the scope passed to
        /// GenericVariableBuilder.
        /// </summary>
        private static Dictionary<SigType, Func<SignatureBuilder, TypeBuilder>> _TypeBuilderConstructors = new Dictionary<SigType, Func<SignatureBuilder, TypeBuilder>>
        {
               { SigType.Simple, parent => new SimpleTypeBuilder(parent) },
               { SigType.Pointer, parent => new PointerTypeBuilder(parent) },
               { SigType.Class, parent => new ClassTypeBuilder(parent) },
               { SigType.ValueType, parent => new ClassTypeBuilder(parent) },
               { SigType.FunctionPointer, parent => new FunctionPointerBuilder(parent) },
               { SigType.Array, parent => new ArrayTypeBuilder(parent) },
               { SigType.SzArray, parent => new ArrayTypeBuilder(parent) },
               { SigType.GenericInst, parent => new GenericInstanceBuilder(parent) },
               { SigType.GenericTypeVariable, parent => new GenericVariableBuilder(parent, GenericVariableBuilder.Scope.Type) },
               { SigType.GenericMemberVariable, parent => new GenericVariableBuilder(parent, GenericVariableBuilder.Scope.Member) }
        };

        public static TypeBuilder CreateTypeBuilder(SigType type, SignatureBuilder parentBuilder)
        {
            // Each call creates a new builder. A SigType missing from the table throws
            // KeyNotFoundException from the dictionary lookup.
            return _TypeBuilderConstructors[type](parentBuilder);
        }

        protected TypeBuilder(SignatureBuilder parent) : base(parent)
        {
        }

    }
}
