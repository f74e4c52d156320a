// Stand-in for the CnControls on-screen joystick plug-in (not its code): the joystick's axes are
// the engine's Input axes, which the host sets.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) => Input.GetAxis(axisName);
    }
}
