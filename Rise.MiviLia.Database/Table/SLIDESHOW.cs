/*
 * Maps a 1000-byte, byte-packed ANSI record that holds an ID, a number, a date, two further IDs
 * and a title, plus three key buffers made from its fields. Every ByValTStr reserves SizeConst
 * bytes, including its terminating null, so Title stores at most 200 ANSI bytes and Date at most
 * 8.
 */
using System;
using Rise.MiviLia.LegacyType;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    //50000721
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SLIDESHOW
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string No;
        // [collDataType=adVarChar] size=9 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (8+1))]
        public string Date;
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2 * 10 + 1))]
        public string ShowID;
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2 * 10 + 1))]
        public string CaseID;
        // [collDataType=adChar] size=201 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2 * 100 + 1))]
        public string Title;
        /// <summary>
        /// These reserved bytes bring the record to 1000 bytes: 21 + 11 + 9 + 21 + 21 + 201 = 284,
        /// and 284 + 716 = 1000. The array must hold 716 entries when marshaled. Resizing a field
        /// above without changing this count changes the record size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 716)]
        public sbyte[] _blank_;
    }
    /// <summary>
    /// Marshals to 32 bytes: ID then No, the same layout as the first two fields of SLIDESHOW.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SLIDESHOW_KEY1
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string No;
    }
    /// <summary>
    /// Marshals to 30 bytes: ID then Date, leaving out the No field that sits between them in the
    /// row.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SLIDESHOW_KEY2
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
        // [collDataType=adVarChar] size=9 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (8+1))]
        public string Date;
    }
    /// <summary>
    /// Marshals to 30 bytes with Date before ID, so its byte image starts with the date, unlike
    /// SLIDESHOW_KEY2, which holds the same two fields.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SLIDESHOW_KEY3
    {
        // [collDataType=adVarChar] size=9 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (8+1))]
        public string Date;
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
    }
}
