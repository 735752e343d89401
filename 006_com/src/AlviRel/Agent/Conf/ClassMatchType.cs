/*
 * Lists eight ways of matching a class: exact class, subclass, namespace, several interface and
 * inheritance searches, and attribute presence. Each value maps to its Protobuf schema name
 * through OriginalName.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using lang = System.Diagnostics.Eventing.Reader;
using lang2 = System.Text.RegularExpressions;

namespace AlviRel.Agent.Conf {

  #region Enums
  /// <summary>
  /// Values run from 0 to 7 without gaps, and IsClass is 0, so an unset Protobuf enum field reads
  /// as IsClass.
  /// </summary>
  public enum ClassMatchType {
    [pbr::OriginalName("IS_CLASS")] IsClass = 0,
    [pbr::OriginalName("IS_SUB_CLASS")] IsSubClass = 1,
    [pbr::OriginalName("IS_NAMESPACE")] IsNamespace = 2,
    [pbr::OriginalName("IMPLEMENTS_INTERFACE")] ImplementsInterface = 3,
    [pbr::OriginalName("IMPLEMENTS_INTERFACE_SEARCH_ALL")] ImplementsInterfaceSearchAll = 4,
    [pbr::OriginalName("IMPLEMENTS_INTERFACE_SEARCH_BASE")] ImplementsInterfaceSearchBase = 5,
    [pbr::OriginalName("INHERITS_SEARCH_ALL")] InheritsSearchAll = 6,
    [pbr::OriginalName("CLASS_HAS_ATTRIBUTE")] ClassHasAttribute = 7,
  }
  #endregion
}

#endregion Designer generated code
