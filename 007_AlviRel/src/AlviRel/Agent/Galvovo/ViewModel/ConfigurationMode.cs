/*
 * Four configuration modes whose Description attributes give the display text, such as "mixed
 * mode" for Mixed.
 */
using System.ComponentModel;

namespace AlviRel.Agent.Galvovo.ViewModel
{
    public enum ConfigurationMode
    {
        [Description("manual only")]
        Manual,
        [Description("automatic only")]
        Automatic,
        [Description("mixed mode")]
        Mixed,
        [Description("deployer only")]
        Deployer
    }
}
