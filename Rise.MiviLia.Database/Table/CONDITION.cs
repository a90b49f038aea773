/*
 * Packed ANSI layout for a condition record holding one 61-byte null-terminated Name, room for 60
 * bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CONDITION
    {
        // [collDataType=adChar] size=61 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*30+1))]
        public string Name;
    }
    /// <summary>
    /// Byte for byte the same layout as CONDITION.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CONDITION_KEY2
    {
        // [collDataType=adChar] size=61 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*30+1))]
        public string Name;
    }
}
