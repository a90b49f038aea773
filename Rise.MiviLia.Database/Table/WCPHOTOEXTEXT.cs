/*
 * Maps a byte-packed ANSI record for a text item: identifiers and link fields, a position, a font,
 * colors and background settings, a text body of up to 3000 bytes, and a link date. The first
 * seven fields take 21 + 11 + 6 + 6 + 6 + 1 + 21 = 72 bytes, and _blank_0 pads that block to 128,
 * so Type starts at offset 128. DisplayStyle is private but still takes its two bytes in the
 * marshaled layout, so the fields after it keep their offsets.
 */
using System;
using System.Runtime.InteropServices;
using Rise.MiviLia.LegacyType;

namespace Rise.MiviLia.Database.Table
{
    //50000781
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Pack = 1)]
    public struct WCPHOTOEXTEXT
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2 * 10 + 1))]
        public string ID;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string No;
        // [collDataType=adChar] size=6 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string SubNo;
        // [collDataType=adChar] size=6 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string TemplateImageLink;
        // [collDataType=adChar] size=6 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string LinkNo;
        // [collDataType=adUnsignedTinyInt] size=1 default=NULL
        public byte Alignment;
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string Foot; //for CPOE 加入病理報告的 FOOT 註解

        // unCharSet
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 56)]
        public sbyte[] _blank_0;
        // Type
        public Int32 Type;
        // unRECT
        public RECT Area;
        // unLOGFONT_ANSI
        public LOGFONT_ANSI Font;
        // unCOLORREF
        public uint Color;
        // unShort
        public short RerateImage;
        // unShort
        public short BkDraw;
        // unCOLORREF
        public uint BkColor;
        // unCharSet
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (2 * 26))]
        public sbyte[] _blank_1;
        // [collDataType=adChar] size=3001 default=(null)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2 * 1500 + 1))]
        public string Text;
        // [collDataType=adVarChar] size=9 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (8+1))]
        public string LinkDate;
        // unUnsignedShort
        private ushort DisplayStyle;
        /// <summary>
        /// Reserved trailing bytes after DisplayStyle. When marshaled, the array must have 716
        /// entries, and a field added earlier without reducing this count makes the record larger.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 716)]
        public sbyte[] _blank_2;
    }
}
