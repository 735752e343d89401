/*
 * Lists three column keys named WebApp, App and Tier.
 */
namespace AlviRel.Agent.Galvovo.Model
{
    enum CollumnList
    {
        WebApp,
        App,
        Tier
    }
}
