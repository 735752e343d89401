// Stand-in for ADLog of the AlviRel Android agent's Java binding (package com.alvirel.eumagent.runtime.logging):
// writes to standard error where the agent writes to the Android log.
using System;

namespace Com.Alvirel.Eumagent.Runtime.Logging;

public static class ADLog
{
    public static void LogWarning(string message)
    {
        Console.Error.WriteLine("W/AlviRel: " + message);
    }
}
