using System;
using Rise.MiviLia.LegacyType;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    //50000771
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct WCPHOTOEXIMG
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string No;
        // [collDataType=adChar] size=6 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string SubNo;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string PhotoNo;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string SortNo;
		//2014.12.31 顯示及列印順序
		// [collDataType=adChar] size=3 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ImageType;
        // [collDataType=adChar] size=6 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string TemplateTextLink;
        // [collDataType=adChar] size=6 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string LinkNo;
        // unCharSet
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 53)]
        public sbyte[] _blank_0;
        // unRECT
        public RECT Area;
        // [collDataType=adDouble] scale=15, default=NULL
        public double Zoom;
        // [collDataType=adInteger] default=NULL
        public int Sx;
        // [collDataType=adInteger] default=NULL
        public int Sy;
        // Angle
        public float Angle;
        // unCOLORREF
        public uint BorderColor;
        // unInt
        public Int32 BorderWidth;
        // unInt
        public Int32 BorderRadius;
        // unCharSet
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (2 * 112))]
        public sbyte[] _blank_1;
	}
}
