/*
 * Filters process-execute events. The base class is built from the permission filter and system
 * properties, and this type only decides which string from the event is the target.
 */
namespace AlviRel.Agent.Services.SecureApp.Policy
{
    internal class ProcessExecutePolicyFilter : PolicyFilter<ProcessExecuteEvent>
    {
        public ProcessExecutePolicyFilter(EventIncludePermissionFilter eventIncludePermissionDto, ISystemProperties systemProperties)
            : base(eventIncludePermissionDto, systemProperties)
        {
        }

        /// <summary>
        /// With UseShellExecute, the target is the working directory joined with the file name:
        /// "C:\app" and "run.cmd" give "C:\app\run.cmd", while a rooted FileName is returned
        /// unchanged by Path.Combine. Otherwise the target is FileName as given.
        /// </summary>
        protected override string ExtractTarget(ProcessExecuteEvent runtimeEvent)
        {
            if (runtimeEvent.UseShellExecute)
            {
                return System.IO.Path.Combine(runtimeEvent.WorkingDirectory, runtimeEvent.FileName);
            }

            return runtimeEvent.FileName;
        }
        
        private static char[] PathSeparators = { '/', '\\' };
    }
}
