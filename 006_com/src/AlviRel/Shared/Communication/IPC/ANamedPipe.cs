using System;
using System.IO.Pipes;
using System.Security.Principal;
using AlviRel.Common.Utilities;
using AlviRel.Log;

namespace AlviRel.Shared.Communication.IPC
{
    /// <summary>
    /// A named-pipe end of the exchange between the app agents and the coordinator: the pipe name
    /// both ends agree on, and the check that the pipe belongs to a trusted account.
    /// </summary>
    internal abstract class ANamedPipe : AIpc
    {
        /// <summary>
        /// {0} is empty, or the WebJob name on an Azure web app.
        /// </summary>
        protected const string PipeNameFormat = "AlviRel.DotNetAgent.Coordinator{0}";

        /// <summary>
        /// {0} is the Azure site name and {1} the coordinator's process id.
        /// </summary>
        protected const string PipeNameFormatAzureApp = "AlviRel.DotNetAgent.Coordinator.{0}.{1}";

        private readonly bool _validatePipeOwnership;

        protected ANamedPipe(ILogger logger, bool validatePipeOwnership) : base(logger)
        {
            _validatePipeOwnership = validatePipeOwnership;
        }

        /// <summary>
        /// Whether a pipe owned by this process's own user is trusted besides one owned by
        /// LocalSystem or the Administrators group.
        /// </summary>
        protected virtual bool AllowSameUserPipe => true;

        /// <summary>
        /// True when validation is off, off Windows (pipe security does not exist there), or when
        /// the pipe's owner is trusted. A pipe that fails the check must not be used.
        /// </summary>
        protected bool ValidatePipeOwnership(PipeStream pipe)
        {
            if (!_validatePipeOwnership)
            {
                return true;
            }
            if (!OsPlatformUtils.IsWindows)
            {
                Log.Debug("named pipe ownership is not checked off Windows");
                return true;
            }
            try
            {
                var owner = (SecurityIdentifier) pipe.GetAccessControl().GetOwner(typeof(SecurityIdentifier));
                if (owner.IsWellKnown(WellKnownSidType.LocalSystemSid)
                    || owner.IsWellKnown(WellKnownSidType.BuiltinAdministratorsSid)
                    || (AllowSameUserPipe && owner.Equals(WindowsIdentity.GetCurrent().User)))
                {
                    return true;
                }
                Log.Error($"named pipe is owned by {owner}, which is not a trusted account");
            }
            catch (Exception e)
            {
                Log.Error(e, "could not read the owner of the named pipe");
            }
            return false;
        }
    }
}
