/*
 * Callback interface for walking a metadata signature. A parser reports each element to it as it
 * reads, using the ELEMENT_TYPE and SigType codes. Its Begin and End calls come in named pairs for
 * methods, return types, parameters, types and array shapes, so an implementation can track
 * nesting with a stack. Error passes a parse failure on as text.
 */
using System;

// ReSharper disable InconsistentNaming
namespace AlviRel.Common.Utilities.Metadata
{
    internal interface ISigParserVisitor
    {
        void BeginArrayShape();
        void BeginMethod();
        void BeginParam(uint index);
        void BeginRetType();
        void BeginType(SigType type);
        void Byref();
        void CustomMod(ELEMENT_TYPE cmod, Type type);
        void EndArrayShape();
        void EndMethod();
        void EndParam(uint index);
        void EndRetType();
        void EndType();
        void GenericParamCount(uint genericParameterCount);
        void LoBound(uint size);
        void NumLoBounds(uint numsizes);
        void NumSizes(uint numsizes);
        void ParamCount(uint parameterCount);
        void Rank(uint rank);
        void Sentinel();
        void Size(uint size);
        void TypedByref();
        void TypeDefOrRef(Type type);
        void TypeGenericInst(ELEMENT_TYPE elementType, Type type, uint number);
        void TypeGenericMemberVariable(uint number);
        void TypeGenericTypeVariable(uint number);
        void TypeSimple(ELEMENT_TYPE elementType);
        void TypeVoid();
        void Error(string message);
    }
}
// ReSharper restore InconsistentNaming
