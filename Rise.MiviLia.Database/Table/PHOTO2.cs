/*
 * Packed ANSI layouts for a second photo record, ID (21 bytes) then PhotoNo (11 bytes), 32 bytes
 * in all, plus a key.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PHOTO2
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string PhotoNo;
    }
    /// <summary>
    /// Byte for byte the same layout as PHOTO2 and as the first 32 bytes of PHOTO.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PHOTO2_KEY1
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string PhotoNo;
    }
}
