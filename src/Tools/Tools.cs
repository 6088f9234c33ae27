using UnityEngine;

namespace Assets.Scripts.Tools
{
    public static class Tools
    {
        /// <summary>
        /// NGUI units per screen pixel: the interface root, the object named "UI", spans the screen's
        /// height.
        /// </summary>
        public static float NGUIScreenRatio
        {
            get { return (float)GameObject.Find("UI").GetComponent<UIRoot>().height / Screen.height; }
        }
    }
}
