/*
 * Packed ANSI layout for a material record with one 11-byte MaterialNo, room for 10 bytes plus the
 * terminator.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MATERIAL
    {
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (10+1))]
        public string MaterialNo;
    }
    /// <summary>
    /// Byte for byte the same layout as MATERIAL.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct MATERIAL_KEY1
    {
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (10+1))]
        public string MaterialNo;
    }
}
