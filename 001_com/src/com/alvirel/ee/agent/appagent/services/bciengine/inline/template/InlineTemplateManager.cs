using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.services.bciengine.inline.template
{
    /// <summary>
    /// InlineTemplateManager is the access point for Inline Templates,
    /// created through InlineTemplateManager_Factory.
    /// </summary>
    public class InlineTemplateManager
    {
    }
}
