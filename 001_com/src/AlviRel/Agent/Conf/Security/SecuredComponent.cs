/*
 * Flag set of agent data components; each nonzero value is a distinct power of two, so members
 * combine with bitwise OR.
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
        INFO_POINT = 64
    }
}
