using System;

namespace AlviRel.Agent.Services
{
    /// <summary>
    /// A handler for notifying server connected events
    /// </summary>
    public delegate void ServerConnectedEventHandler(EventArgs eventArgs);
}
