// Stand-in for the cross-platform input of Unity's standard assets: virtual buttons, read by name.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        // Each held button with the frame in which its press is first seen.
        static readonly Dictionary<string, int> held = new();

        public static bool GetButton(string name) => held.ContainsKey(name);

        public static bool GetButtonDown(string name) => held.TryGetValue(name, out int frame) && frame == Time.frameCount;

        public static void SetButtonDown(string name) => held.TryAdd(name, Time.frameCount + 1);

        public static void SetButtonUp(string name) => held.Remove(name);
    }
}
