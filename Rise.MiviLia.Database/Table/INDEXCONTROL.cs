/*
 * Packed ANSI layouts for index-control records: a 13-byte Control name followed by a 4-byte int,
 * 17 bytes, and a key holding Control alone.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct INDEXCONTROL
    {
        // [collDataType=adChar] size=13 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (12+1))]
        public string Control;
        // [collDataType=adInteger] default=NULL
        public int ControlIndex;
    }
    /// <summary>
    /// Same layout as the first 13 bytes of INDEXCONTROL.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct INDEXCONTROL_KEY1
    {
        // [collDataType=adChar] size=13 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (12+1))]
        public string Control;
    }
}
