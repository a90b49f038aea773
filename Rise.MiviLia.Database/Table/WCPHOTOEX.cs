/*
 * Maps a byte-packed ANSI record that holds an ID, a number, a date, a template number and a
 * comment of up to 255 bytes. These are followed by image width, height, an inline run of 20 POINT
 * values and an auto-build flag. The five strings take 308 bytes, and the 92 bytes of _blank_0 pad
 * that text block to 400, so Width starts at offset 400.
 */
using System;
using Rise.MiviLia.LegacyType;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    //50000761
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct WCPHOTOEX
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
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string TemplateNo;
        // [collDataType=adChar] size=256 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Comment;
        // unCharSet
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 92)]
        public sbyte[] _blank_0;
        // unUnsignedShort
        public ushort Width;
        // unUnsignedShort
        public ushort Height;
        // ProjectLine
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public POINT[] ProjectLine;
        // [collDataType=adUnsignedTinyInt] size=1 default=NULL
        public byte EnableAutoBuild;
        /// <summary>
        /// Reserved trailing bytes after EnableAutoBuild. The array must carry 435 entries when
        /// marshaled, and any field added above without shrinking this count makes the record
        /// larger.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 435)]
        public sbyte[] _blank_;
	}
}
