// Stand-in for the Unity engine (UnityEngine.Input, KeyCode): keys and mouse buttons held by the host; Down/Up are edges between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Only a few of Unity's key codes are defined, with Unity's numbers.
        /// </summary>
        None = 0, Escape = 27, Space = 32, A = 97, D = 100, E = 101, F = 102, K = 107, O = 111, P = 112, S = 115,
        X = 120, Z = 122, RightArrow = 275, LeftArrow = 276, F9 = 290, F10 = 291, LeftShift = 304
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<int> mouse = new HashSet<int>();
        static HashSet<KeyCode> was = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<int> mWas = new HashSet<int>(), mDown = new HashSet<int>(), mUp = new HashSet<int>();
        static bool reset;   // ResetInputAxes: nothing reads as held for the rest of this frame

        internal static void NextFrame()
        {
            reset = false;
            Edges(held, ref was, down, up);
            Edges(mouse, ref mWas, mDown, mUp);
        }

        static void Edges<T>(HashSet<T> now, ref HashSet<T> before, HashSet<T> d, HashSet<T> u)
        {
            d.Clear(); u.Clear();
            foreach (var k in now) if (!before.Contains(k)) d.Add(k);
            foreach (var k in before) if (!now.Contains(k)) u.Add(k);
            before = new HashSet<T>(now);
        }

        internal static void Reset()
        {
            held.Clear(); mouse.Clear(); was.Clear(); mWas.Clear();
            NextFrame();
        }

        public static bool GetKey(KeyCode key) => !reset && held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => !reset && mouse.Contains(button);
        public static bool GetMouseButtonDown(int button) => mDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => mUp.Contains(button);
        public static Vector3 mousePosition => Host.MousePosition;

        /// <summary>
        /// Only Jump (Space) is set up; Unity's default input settings also define buttons such as
        /// Fire1, which throw here.
        /// </summary>
        static KeyCode Button(string name) =>
            name == "Jump" ? KeyCode.Space : throw new ArgumentException("Input Button " + name + " is not setup.");
        public static bool GetButtonDown(string buttonName) => GetKeyDown(Button(buttonName));
        public static bool GetButtonUp(string buttonName) => GetKeyUp(Button(buttonName));

        // "Horizontal": D or Right arrow +1, A or Left arrow -1.
        public static float GetAxisRaw(string axisName)
        {
            // Only Horizontal is set up here, from keys alone; Unity's defaults also define
            // Vertical.
            if (axisName != "Horizontal") throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
        }

        public static void ResetInputAxes()
        {
            reset = true;
            down.Clear(); up.Clear(); mDown.Clear(); mUp.Clear();
        }
    }
}
