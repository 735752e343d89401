/*
 * Holds read-only details of a node reported by the controller: its ID, type, tier, machine, and
 * whether machine and application agents are present, with their versions. The constructor sets
 * every value once and rejects an empty id, and DisplayDetails formats the key fields into one
 * line.
 */
using System;

using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Properties;

namespace AlviRel.Agent.Galvovo.Model
{
  public class ApplicationNode : Item
  {
    /// <summary>
    /// Class label inserted into the invalid-argument message.
    /// </summary>
    private const string ClassName = "Backend";
    /// <summary>
    /// Default for each optional string argument, so details left out are empty strings rather than
    /// null.
    /// </summary>
    private const string DefaultValue = "";

    /// <exception cref="ArgumentException"></exception>
    public ApplicationNode(string name,
                           string id,
                           string type = DefaultValue,
                           string tierID = DefaultValue,
                           string tierName = DefaultValue,
                           string machineId = DefaultValue,
                           string machineName = DefaultValue,
                           string machineOSType = DefaultValue,
                           bool machineAgentPresent = false,
                           string machineAgentVersion = DefaultValue,
                           bool appAgentPresent = false,
                           string appAgentVersion = DefaultValue)
    : base(name)
    {
      // ID is assigned before the check, but a null or empty id still throws ArgumentException, so
      // no instance without an ID is returned.
      ID = id;

      if (string.IsNullOrEmpty(id))
      {
        throw new ArgumentException(string.Format(Resources.Exception_ArgumentNotValid, ClassName, "id"));
      }

      Type = type;
      TierID = tierID;
      TierName = tierName;
      MachineId = machineId;
      MachineName = machineName;
      MachineOSType = machineOSType;
      MachineAgentPresent = machineAgentPresent;
      MachineAgentVersion = machineAgentVersion;
      AppAgentPresent = appAgentPresent;
      AppAgentVersion = appAgentVersion;
    }

    public string ID
    {
      get;
      private set;
    }

    public string Type
    {
      get;
      private set;
    }

    public string TierID
    {
      get;
      private set;
    }

    public string TierName
    {
      get;
      private set;
    }

    public string MachineId
    {
      get;
      private set;
    }

    public string MachineName
    {
      get;
      private set;
    }

    public string MachineOSType
    {
      get;
      private set;
    }

    public bool MachineAgentPresent
    {
      get;
      private set;
    }

    public string MachineAgentVersion
    {
      get;
      private set;
    }

    public bool AppAgentPresent
    {
      get;
      private set;
    }

    public string AppAgentVersion
    {
      get;
      private set;
    }

    /// <summary>
    /// Display details of the node
    /// </summary>
    public string DisplayDetails
    {
      get
      {
        // Example: name web1, ID 12, tier Web with tier ID 3 and type IIS gives "web1 [ID: 12
        // Tier: Web Tier ID 3 Type: IIS]".
        return string.Format("{0} [ID: {1} Tier: {2} Tier ID {3} Type: {4}]", Name, ID, TierName, TierID, Type);
      }
    }
  }
}
