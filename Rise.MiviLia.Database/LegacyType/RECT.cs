/*
 * Four packed 32-bit ints in Win32 RECT order, left, top, right, bottom, giving 16 bytes; field
 * order fixes the layout.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.LegacyType
{
    /// <summary>
    /// Win32のRECT構造体です。(16バイト)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
