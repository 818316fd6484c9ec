// Stand-in for Unity's standard asset CrossPlatformInput: the horizontal axis from the arrow keys.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) =>
            name == "Horizontal" ? (Input.GetKey(KeyCode.RightArrow) ? 1f : 0f) - (Input.GetKey(KeyCode.LeftArrow) ? 1f : 0f) : 0f;
    }
}
