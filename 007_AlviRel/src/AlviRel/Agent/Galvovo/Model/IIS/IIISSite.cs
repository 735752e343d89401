/*
 * A named IIS site that exposes its applications as an array.
 */
using AlviRel.Infrastructure.Common.Collections;

namespace AlviRel.Agent.Galvovo.Model.IIS
{
    public interface IIISSite : IItem
    {
        IIISSiteChild[] Applications { get; }
    }
}
