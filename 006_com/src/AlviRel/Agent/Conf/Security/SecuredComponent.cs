/*
 * Bit flags for protected components; ALL is the single bit 1, not the union of the others, and
 * RAW_SQL | INFO_POINT equals 68.
 */
using System;

namespace AlviRel.Agent.Conf.Security
{
    [Flags]
    public enum SecuredComponent
    {
        NONE = 0,
        ALL = 1,
        LOG_PAYLOAD = 2,
        RAW_SQL = 4,
        CUSTOM_EXIT_SNAP_DATA = 8,
        METHOD_INV_DATA_COLLECTOR = 16,
        HTTP_DATA_COLLECTOR = 32,
        INFO_POINT = 64,
    }
}
