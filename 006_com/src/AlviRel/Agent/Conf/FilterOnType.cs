/*
 * Picks what a filter applies to: a function, an assembly or a class. Function sits at 0 as the
 * default for an unset Protobuf field.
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
  public enum FilterOnType {
    [pbr::OriginalName("FUNCTION")] Function = 0,
    [pbr::OriginalName("ASSEMBLY")] Assembly = 1,
    [pbr::OriginalName("CLASS")] Class = 2,
  }
  #endregion
}

#endregion Designer generated code
