/*
 * Byte-sized codes for reading metadata signature blobs: element types, the tag of a type index
 * and calling-convention flags, plus a managed SigType classification that the signature visitor
 * receives. The numeric values follow the ECMA-335 signature encoding, so renumbering any of them
 * would misread real signatures.
 */
using System;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable InconsistentNaming
namespace AlviRel.Common.Utilities.Metadata
{
    internal enum ELEMENT_TYPE : byte
    {
        END = 0x00,
        VOID = 0x01,
        BOOLEAN = 0x02,
        CHAR = 0x03,
        I1 = 0x04,
        U1 = 0x05,
        I2 = 0x06,
        U2 = 0x07,
        I4 = 0x08,
        U4 = 0x09,
        I8 = 0x0a,
        U8 = 0x0b,
        R4 = 0x0c,
        R8 = 0x0d,
        STRING = 0x0e,
        PTR = 0x0f,
        BYREF = 0x10,
        VALUETYPE = 0x11,
        CLASS = 0x12,
        VAR = 0x13,
        ARRAY = 0x14,
        GENERICINST = 0x15,
        TYPEDBYREF = 0x16,
        I = 0x18,
        U = 0x19,
        FNPTR = 0x1b,
        OBJECT = 0x1c,
        SZARRAY = 0x1d,
        MVAR = 0x1e,
        CMOD_REQD = 0x1f,
        CMOD_OPT = 0x20,
        INTERNAL = 0x21,
        MODIFIER = 0x40,
        SENTINEL = 0x41,
        PINNED = 0x45
    }

    internal enum SIG_INDEX : byte
    {
        TYPE_TYPEDEF = 0x00,
        TYPE_TYPEREF = 0x01,
        TYPE_TYPESPEC = 0x02
    }

    /// <summary>
    /// The low nibble holds the calling convention and the higher bits are independent flags. Mask
    /// with PRIMARY to get the convention: for example, 0x30 &amp; 0x0f = 0x00, which is
    /// METHOD_DEFAULT, while 0x30 also has GENERIC and HASTHIS set.
    /// </summary>
    [Flags]
    internal enum SIG_TYPE : byte
    {
        PRIMARY = 0x0f,
        METHOD_DEFAULT = 0x00,
        METHOD_C = 0x01,
        METHOD_STDCALL = 0x02,
        METHOD_THISCALL = 0x03,
        METHOD_FASTCALL = 0x04,
        METHOD_VARARG = 0x05,
        FIELD = 0x06,
        LOCAL_SIG = 0x07,
        PROPERTY = 0x08,
        GENERIC = 0x10,
        HASTHIS = 0x20,
        EXPLICITTHIS = 0x40
    }

    internal enum SigType
    {
        Simple,
        Pointer,
        Class,
        ValueType,
        FunctionPointer,
        Array,
        SzArray,
        GenericInst,
        GenericTypeVariable,
        GenericMemberVariable
    }
}
// ReSharper restore InconsistentNaming
