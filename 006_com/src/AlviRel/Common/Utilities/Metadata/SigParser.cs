using System;

namespace AlviRel.Common.Utilities.Metadata
{
    /// <summary>
    /// Values are the metadata signature element bytes and must keep these numbers; 23 and 26 have
    /// no member.
    /// </summary>
    internal enum ELEMENT_TYPE : byte
    {
        END = 0,
        VOID = 1,
        BOOLEAN = 2,
        CHAR = 3,
        I1 = 4,
        U1 = 5,
        I2 = 6,
        U2 = 7,
        I4 = 8,
        U4 = 9,
        I8 = 10,
        U8 = 11,
        R4 = 12,
        R8 = 13,
        STRING = 14,
        PTR = 15,
        BYREF = 16,
        VALUETYPE = 17,
        CLASS = 18,
        VAR = 19,
        ARRAY = 20,
        GENERICINST = 21,
        TYPEDBYREF = 22,
        I = 24,
        U = 25,
        FNPTR = 27,
        OBJECT = 28,
        SZARRAY = 29,
        MVAR = 30,
        CMOD_REQD = 31,
        CMOD_OPT = 32,
        INTERNAL = 33,
        MODIFIER = 64,
        SENTINEL = 65,
        PINNED = 69,
    }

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

    /// <summary>
    /// Tag in the low two bits of a coded TypeDefOrRef: 0x49 gives 73 &amp; 3 = 1, TYPEREF, row 73
    /// &gt;&gt; 2 = 18.
    /// </summary>
    internal enum SIG_INDEX : byte
    {
        TYPE_TYPEDEF = 0,
        TYPE_TYPEREF = 1,
        TYPE_TYPESPEC = 2,
    }

    [Flags]
    internal enum SIG_TYPE : byte
    {
        /// <summary>
        /// PRIMARY masks the calling convention in the low four bits: 0x30 &amp; 15 = 0,
        /// METHOD_DEFAULT, with GENERIC and HASTHIS set.
        /// </summary>
        PRIMARY = 15,
        METHOD_DEFAULT = 0,
        METHOD_C = 1,
        METHOD_STDCALL = 2,
        METHOD_THISCALL = 3,
        METHOD_FASTCALL = 4,
        METHOD_VARARG = 5,
        FIELD = 6,
        LOCAL_SIG = 7,
        PROPERTY = 8,
        GENERIC = 16,
        HASTHIS = 32,
        EXPLICITTHIS = 64,
    }

    /// <summary>
    /// Category passed to BeginType, kept apart from ELEMENT_TYPE's byte values.
    /// </summary>
    internal enum SigType
    {
        Simple = 0,
        Pointer = 1,
        Class = 2,
        ValueType = 3,
        FunctionPointer = 4,
        Array = 5,
        SzArray = 6,
        GenericInst = 7,
        GenericTypeVariable = 8,
        GenericMemberVariable = 9,
    }
}
