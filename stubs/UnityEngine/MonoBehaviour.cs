// Stand-in for UnityEngine.MonoBehaviour (see README.md).
namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
    }
}
