/*
 * Three inlining settings: automatic, forced on and forced off. InliningAuto sits at 0, so an
 * unset Protobuf field falls back to it, and each value keeps its schema name.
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
  public enum InliningMode {
    [pbr::OriginalName("INLINING_AUTO")] InliningAuto = 0,
    [pbr::OriginalName("INLINING_ON")] InliningOn = 1,
    [pbr::OriginalName("INLINING_OFF")] InliningOff = 2,
  }
  #endregion
}

#endregion Designer generated code
