/*
 * Names which .NET runtime generation a setting targets: any, 2 or 4. DotNetAny sits at 0, so an
 * unset Protobuf field reads as DotNetAny.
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
  public enum DotNetVersion {
    [pbr::OriginalName("DOT_NET_ANY")] DotNetAny = 0,
    [pbr::OriginalName("DOT_NET_2")] DotNet2 = 1,
    [pbr::OriginalName("DOT_NET_4")] DotNet4 = 2,
  }
  #endregion
}

#endregion Designer generated code
