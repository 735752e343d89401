/*
 * A comparable node in a tree of site paths, with a physical path, a settable child list and a
 * child lookup.
 */
using System;
using System.Collections.Generic;

namespace AlviRel.Agent.Galvovo.Model.IIS
{
    public interface IIISSiteChild : IComparable
    {
        string Path { get; }
        string PhysicalPath { get; }

        List<IIISSiteChild> Children { get; set; }
        bool FindChild(IIISSiteChild child);
    }
}
