/*
 * Fixed-size ANSI record layouts for the category file: one full record and two key layouts that
 * repeat its leading fields. Each string field is a null-terminated buffer of SizeConst bytes, so
 * it holds one byte fewer, and longer values are cut when marshalled.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    /// <summary>
    /// Packs to 79 bytes: FID 3, CategoryID 11, CategoryName 61 and the 4-byte Color, which
    /// Reservation reads through ColorTranslator.FromWin32.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CATEGORY
    {
        // [collDataType=adChar] size=3 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2+1))]
        public string FID;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (10+1))]
        public string CategoryID;
        // [collDataType=adChar] size=61 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*30+1))]
        public string CategoryName;
        // unCOLORREF
        public uint Color;
    }
    /// <summary>
    /// Same layout as the first 14 bytes of CATEGORY.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CATEGORY_KEY1
    {
        // [collDataType=adChar] size=3 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2+1))]
        public string FID;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (10+1))]
        public string CategoryID;
    }
    /// <summary>
    /// Same layout as CATEGORY's first 3 bytes, FID alone.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct CATEGORY_KEY2
    {
        // [collDataType=adChar] size=3 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2+1))]
        public string FID;
    }
}
