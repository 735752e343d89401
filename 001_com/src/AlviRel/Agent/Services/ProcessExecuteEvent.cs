namespace AlviRel.Agent.Services
{
    /// <summary>
    /// A process launch as the application asked for it: the start info's working directory, file
    /// name, arguments and shell flag.
    /// </summary>
    public class ProcessExecuteEvent : RuntimeEvent
    {
        public string WorkingDirectory { get; }

        public string FileName { get; }

        public string Arguments { get; }

        public bool UseShellExecute { get; }

        public ProcessExecuteEvent(string workingDirectory, string fileName, string arguments, bool useShellExecute)
        {
            WorkingDirectory = workingDirectory;
            FileName = fileName;
            Arguments = arguments;
            UseShellExecute = useShellExecute;
        }

        public override string ToString()
        {
            return $"{FileName} {Arguments} (working directory: {WorkingDirectory}, shell: {UseShellExecute})";
        }
    }
}
