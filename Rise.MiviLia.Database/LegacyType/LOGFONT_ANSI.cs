/*
 * Mirrors the Win32 LOGFONTA layout byte for byte. Packing 1 and ANSI marshalling give five ints
 * (20 bytes), eight single bytes, and a 32-byte face name, 60 bytes in all. The face name holds at
 * most 31 ANSI bytes plus its terminator, and field order must not change.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.LegacyType
{
    /// <summary>
    /// Win32のLOGFONTA構造体です。(60バイト)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct LOGFONT_ANSI
    {
        public int lfHeight;
        public int lfWidth;
        public int lfEscapement;
        public int lfOrientation;
        public int lfWeight;
        public byte lfItalic;
        public byte lfUnderline;
        public byte lfStrikeOut;
        public byte lfCharSet;
        public byte lfOutPrecision;
        public byte lfClipPrecision;
        public byte lfQuality;
        public byte lfPitchAndFamily;
        // フォント名
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string lfFaceName;
    }
}
