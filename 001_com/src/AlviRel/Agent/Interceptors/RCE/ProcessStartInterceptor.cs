/*
 * Checks each intercepted Process start against a process event advisor before the process runs.
 * MethodBegin copies the working directory, file name, arguments and shell-execute flag from the
 * Process's StartInfo into a ProcessExecuteEvent and hands it to ValidateEventAllowed. Nothing is
 * kept between calls, so MethodBegin returns null and MethodEnd does nothing.
 */
using System.Diagnostics;
using AlviRel.Agent.Services;

namespace AlviRel.Agent.Interceptors.RCE
{
    internal class ProcessStartInterceptor : IInterceptor
    {
        public const string Name = "Process Start";

        private readonly IProcessEventAdvisor _processEventAdvisor;

        public string getName() { return Name; }

        public ProcessStartInterceptor(IProcessEventAdvisor processEventAdvisor)
        {
            _processEventAdvisor = processEventAdvisor;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Requires env.This to be a Process; for any other object the as-cast gives null and
            // reading StartInfo throws NullReferenceException.
            var invokedObject = env.This as System.Diagnostics.Process;
            var processExecuteEvent = new ProcessExecuteEvent(invokedObject.StartInfo.WorkingDirectory,
                                                              invokedObject.StartInfo.FileName,
                                                              invokedObject.StartInfo.Arguments,
                                                              invokedObject.StartInfo.UseShellExecute);

            _processEventAdvisor.ValidateEventAllowed(processExecuteEvent);

            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env) { }
    }
}
