/*
 * Sequential, packed layout of two 32-bit ints, x then y, matching Win32 POINT's 8 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.LegacyType
{
    /// <summary>
    /// Win32のPOINT構造体です。(8バイト)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct POINT
    {
        public int x;
        public int y;
    }
}
