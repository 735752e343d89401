/*
 * Carries a request to re-register one node: its id and local unique id, its current application,
 * component and node names, the new names it should take, and a flag for moving it. Every field is
 * plain get/set state with no checks, so a field left unset stays null, zero or false.
 */
namespace com.alvirel.ee.util.dtobootimpl;

public class ReregisterNodeTicketBoot
{

    /// <summary>
    /// Zero until setNodeId is called, since the constructor sets nothing.
    /// </summary>
    private long nodeId;
    /// <summary>
    /// Read through isMoveNode; false unless set.
    /// </summary>
    private bool moveNode;

    // current app, component, node names
    private string currentApplicationName;
    private string currentComponentName;
    private string currentNodeName;

    /// <summary>
    /// No setter ties this to nodeId; each value is stored exactly as given.
    /// </summary>
    private string nodeUniqueLocalId;

    // new app/component/node names
    private string newApplicationName;
    private string newComponentName;
    private string newNodeName;

    /// <summary>
    /// Has no parameters, so every field has to be filled through the setters after construction.
    /// </summary>
    public ReregisterNodeTicketBoot()
    { // used by BootStrap conversion
    }

    public virtual string getCurrentApplicationName()
    {
        return currentApplicationName;
    }

    public virtual void setCurrentApplicationName(string currentApplicationName)
    {
        this.currentApplicationName = currentApplicationName;
    }

    public virtual string getCurrentComponentName()
    {
        return currentComponentName;
    }

    public virtual void setCurrentComponentName(string currentComponentName)
    {
        this.currentComponentName = currentComponentName;
    }

    public virtual string getCurrentNodeName()
    {
        return currentNodeName;
    }

    public virtual void setCurrentNodeName(string currentNodeName)
    {
        this.currentNodeName = currentNodeName;
    }

    /// <summary>
    /// Only the boolean getter uses the is prefix instead of get.
    /// </summary>
    public virtual bool isMoveNode()
    {
        return moveNode;
    }

    public virtual void setMoveNode(bool moveNode)
    {
        this.moveNode = moveNode;
    }

    public virtual string getNewApplicationName()
    {
        return newApplicationName;
    }

    public virtual void setNewApplicationName(string newApplicationName)
    {
        this.newApplicationName = newApplicationName;
    }

    public virtual string getNewComponentName()
    {
        return newComponentName;
    }

    public virtual void setNewComponentName(string newComponentName)
    {
        this.newComponentName = newComponentName;
    }

    public virtual string getNewNodeName()
    {
        return newNodeName;
    }

    public virtual void setNewNodeName(string newNodeName)
    {
        this.newNodeName = newNodeName;
    }

    public virtual long getNodeId()
    {
        return nodeId;
    }

    public virtual void setNodeId(long nodeId)
    {
        this.nodeId = nodeId;
    }

    public virtual string getNodeUniqueLocalId()
    {
        return nodeUniqueLocalId;
    }

    public virtual void setNodeUniqueLocalId(string nodeUniqueLocalId)
    {
        this.nodeUniqueLocalId = nodeUniqueLocalId;
    }
}
