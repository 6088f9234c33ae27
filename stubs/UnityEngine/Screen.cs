// Stand-in for UnityEngine.Screen (see README.md): this machine has no display, so the screen is a
// fixed 1280 by 720 pixels.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }
}
