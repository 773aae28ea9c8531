// Stand-in for Standard Assets' CrossPlatformInput: reads the engine stand-in's Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name)
        {
            return Input.IsButtonDown(name);
        }
    }
}
