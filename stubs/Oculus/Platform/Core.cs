// Stand-in for the Oculus Platform SDK's Core (outside package).
namespace Oculus.Platform
{
    public static class Core
    {
        private static bool s_Initialized;

        public static bool IsInitialized()
        {
            return s_Initialized;
        }

        public static void Initialize(string appId)
        {
            s_Initialized = true;
        }
    }
}
