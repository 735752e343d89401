/*
 * Four filter outcomes, None, Skip, Keep and Trigger, numbered 0 to 3 and tied to their Protobuf
 * schema names. None at 0 is the value an unset field takes.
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
  public enum FilterAction {
    [pbr::OriginalName("NONE")] None = 0,
    [pbr::OriginalName("SKIP")] Skip = 1,
    [pbr::OriginalName("KEEP")] Keep = 2,
    [pbr::OriginalName("TRIGGER")] Trigger = 3,
  }
  #endregion
}

#endregion Designer generated code
