/*
 * Initialization succeeds or fails according to one static flag shared by all instances.
 */
namespace AlviRel.Agent
{
    public class MethodExecutionEnvUnitTest : MethodExecutionEnv
    {
        public static bool Initialized;

        public override bool Initialize()
        {
            return Initialized;
        }
    }
}
