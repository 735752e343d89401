using System;

namespace AlviRel.Coordinator.Conf.Security
{
  /// <summary>
  /// Defines the data to be secured.
  /// </summary>
  [Flags]
  enum SecuredComponent
  {
    /// <summary>
    /// Values combine as bit flags, so each new member needs its own unused power of two.
    /// </summary>
    NONE = 0,
    /// <summary>
    /// ALL is a single bit of its own, not the union of the other members.
    /// </summary>
    ALL = 1,
    LOG_PAYLOAD = 2,
    RAW_SQL =  4,
    CUSTOM_EXIT_SNAP_DATA= 8,
    METHOD_INV_DATA_COLLECTOR= 16,
    HTTP_DATA_COLLECTOR= 32,
    INFO_POINT= 64
  }
}
