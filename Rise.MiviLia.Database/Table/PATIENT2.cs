/*
 * Packed ANSI layout holding one 21-byte ID, the same size as PATIENT.ID, room for 20 bytes plus
 * the terminator, and a key with the identical layout.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PATIENT2
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
    }
    /// <summary>
    /// Byte for byte the same layout as PATIENT2.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PATIENT2_KEY1
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
    }
}
