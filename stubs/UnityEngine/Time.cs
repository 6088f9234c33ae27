// Stand-in for UnityEngine.Time (see README.md): the time counts the frames the host advances
// through FrameLoop.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
    }
}
