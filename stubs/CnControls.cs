// Stand-in for the CnControls on-screen stick: the host sets the axes that the stick would.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        internal static void Reset() { axes.Clear(); }
    }
}
