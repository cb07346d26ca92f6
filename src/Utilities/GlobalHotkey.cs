using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Velravan.Utilities
{
    /// <summary>
    /// System-wide hotkeys through user32. Windows posts WM_HOTKEY (786) to the form's window, its
    /// LParam holding the modifiers in the low word and the key in the high word.
    /// </summary>
    public static class GlobalHotkey
    {
        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        private static int lastId = 0;
        private static Dictionary<Form, List<int>> registered = new Dictionary<Form, List<int>>();

        /// <param name="modifiers">MOD_ALT 1, MOD_CONTROL 2, MOD_SHIFT 4, MOD_WIN 8, added up.</param>
        public static bool RegisterGlobalHotKey(Form form, Keys key, int modifiers)
        {
            int id = ++lastId;
            if (!RegisterHotKey(form.Handle, id, modifiers, (int)key))
                return false;

            if (!registered.ContainsKey(form))
                registered[form] = new List<int>();
            registered[form].Add(id);
            return true;
        }

        public static void UnregisterAllGlobalHotkeys(Form form)
        {
            if (!registered.ContainsKey(form))
                return;

            foreach (int id in registered[form])
                UnregisterHotKey(form.Handle, id);
            registered.Remove(form);
        }

        public static int HiWord(int value)
        {
            return (value >> 16) & 0xFFFF;
        }

        public static int LoWord(int value)
        {
            return value & 0xFFFF;
        }
    }
}
