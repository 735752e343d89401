/*
 * Two bootstrap kinds, Epilogue at 0 and Prologue at 1, each tagged with its Protobuf schema name.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;

namespace AlviRel.Agent.Conf {

  #region Enums
  public enum BootstrapType {
    [pbr::OriginalName("EPILOGUE")] Epilogue = 0,
    [pbr::OriginalName("PROLOGUE")] Prologue = 1,
  }
  #endregion
}

#endregion Designer generated code
