// Stands in for part of the Unity engine: Input (keys only) and KeyCode. The player loop's
// "key K" command holds a key for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        /// <summary>Presses a key: down (and held) in the next frame, up in the frame after.</summary>
        internal static void Press(KeyCode key)
        {
            lock (queued) queued.Add(key);
        }

        /// <summary>The start of a frame: last frame's keys go up, the queued ones go down.</summary>
        internal static void NextFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            lock (queued)
            {
                down.UnionWith(queued);
                queued.Clear();
            }
            up.ExceptWith(down);
        }

        /// <summary>
        /// Keys are held for exactly one frame here, so GetKey always equals GetKeyDown; in Unity
        /// GetKey stays true for every frame a key is held down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static bool GetKeyDown(string name)
        {
            KeyCode key;
            // An unknown key name gives false here, where Unity throws an ArgumentException.
            return TryParse(name, out key) && down.Contains(key);
        }

        /// <summary>Unity's key names ("enter", "return", "escape", "a", "1", "[1]", "up") or KeyCode names.</summary>
        internal static bool TryParse(string name, out KeyCode key)
        {
            key = KeyCode.None;
            if (string.IsNullOrEmpty(name)) return false;
            string n = name.Trim();
            switch (n.ToLowerInvariant())
            {
                case "enter": key = KeyCode.KeypadEnter; return true;
                case "return": key = KeyCode.Return; return true;
                case "escape": key = KeyCode.Escape; return true;
                case "tab": key = KeyCode.Tab; return true;
                case "space": key = KeyCode.Space; return true;
                case "backspace": key = KeyCode.Backspace; return true;
                case "delete": key = KeyCode.Delete; return true;
                case "up": key = KeyCode.UpArrow; return true;
                case "down": key = KeyCode.DownArrow; return true;
                case "left": key = KeyCode.LeftArrow; return true;
                case "right": key = KeyCode.RightArrow; return true;
            }
            if (n.Length == 1 && char.IsLetter(n[0])) return Enum.TryParse(n.ToUpperInvariant(), out key);
            if (n.Length == 1 && char.IsDigit(n[0])) return Enum.TryParse("Alpha" + n, out key);
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && char.IsDigit(n[1])) return Enum.TryParse("Keypad" + n[1], out key);
            return Enum.TryParse(n, true, out key) && Enum.IsDefined(typeof(KeyCode), key);
        }
    }
}
