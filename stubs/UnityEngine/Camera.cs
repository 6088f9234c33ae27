// Stand-in for UnityEngine.Camera (see README.md): an orthographic camera two units high, as an
// interface camera is, looking along z from its position.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f / Screen.height;
            return transform.position + new Vector3(
                (position.x - Screen.width * 0.5f) * unitsPerPixel,
                (position.y - Screen.height * 0.5f) * unitsPerPixel,
                position.z);
        }
    }
}
