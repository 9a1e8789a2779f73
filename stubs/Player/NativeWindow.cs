// Part of the start (stubs/Player): the keyboard while the C02 training window (stubs/C02) is open.
// That window has the focus then, so the Escape the user presses reaches it (and ends it), as on
// the machine: each frame (Host.Ticks) an Escape goes to the stand-in, which takes it while open.
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.StandIn;

namespace StandIn.Player
{
    public static class NativeWindow
    {
        [DllImport("C02")]
        private static extern void C02_Escape();

        public static void Install()
        {
            Host.Ticks -= Tick;
            Host.Ticks += Tick;
        }

        private static void Tick()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                C02_Escape();
            }
        }
    }
}
