/*
 * Dagger-style factory: Get builds a new InlineTemplateManager on every call, and create returns a
 * fresh factory, so no manager is shared between calls.
 */
using AlviRel.Common;
using AlviRel.Utils;
using dagger.@internal;
using System;

namespace com.alvirel.ee.agent.appagent.services.bciengine.inline.template
{
    public sealed class InlineTemplateManager_Factory : Factory<InlineTemplateManager>, IServiceProvider<InlineTemplateManager>
    {
        public InlineTemplateManager Get()
        {
            return new InlineTemplateManager();
        }

        public static Factory<InlineTemplateManager> create()
        {
            return new InlineTemplateManager_Factory();
        }
    }
}
