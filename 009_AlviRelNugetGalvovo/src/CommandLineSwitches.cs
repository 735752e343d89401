namespace AlviRel.Nuget.Galvovo
{
    /// <summary>
    /// Class to define Transform command line switch.
    /// </summary>
    [SwitchAttribute(Name = "Transform", ArgumentHelp = "<AlviRelAgentLog.config File Path>",
        Optional = true, ParamCount = 1)]
    internal class TransformCommandLineSwitch : CommandLineSwitch
    {
    }

    /// <summary>
    /// Class to define Project command line switch.
    /// </summary>
    [SwitchAttribute(Name = "Project", ArgumentHelp = "<File Path of Visual Studio Project>",
        Optional = true, ParamCount = 1)]
    internal class ProjectCommandLineSwitch : CommandLineSwitch
    {
    }

    /// <summary>
    /// Class to define Kind command line switch.
    /// </summary>
    [SwitchAttribute(Name = "Kind", ArgumentHelp = "<Visual Studio Project Type Guid>",
        Optional = true, ParamCount = 1)]
    internal class ProjectKindCommandLineSwitch : CommandLineSwitch
    {
    }

    /// <summary>
    /// Class to define InstallPath command line switch.
    /// </summary>
    [SwitchAttribute(Name = "InstallPath", ArgumentHelp = "<Nuget Installation Path>",
        Optional = true, ParamCount = 1)]
    internal class InstallPathCommandLineSwitch : CommandLineSwitch
    {
    }

    /// <summary>
    /// Class to define ToolsPath command line switch.
    /// </summary>
    [SwitchAttribute(Name = "ToolsPath", ArgumentHelp = "<Nuget Tools Path>",
        Optional = true, ParamCount = 1)]
    internal class ToolsPathCommandLineSwitch : CommandLineSwitch
    {
    }

    /// <summary>
    /// Class to define Output command line switch.
    /// </summary>
    [SwitchAttribute(Name = "Output", ArgumentHelp = "<Nuget Package Output Dir>",
        Optional = true, ParamCount = 1)]
    internal class OutputCommandLineSwitch : CommandLineSwitch
    {
    }

    /// <summary>
    /// Class to define the Solution command line switch.
    /// </summary>
    [SwitchAttribute(Name = "Solution", ArgumentHelp = "<File Path of Visual Studio Solution>",
        Optional = true, ParamCount = 1)]
    internal class SolutionCommandLineSwitch : CommandLineSwitch
    {
    }
}
