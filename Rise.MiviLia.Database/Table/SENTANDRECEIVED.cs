/*
 * Defines byte-packed ANSI records of IDs, a flag byte, a date, a mail number and patient and
 * staff IDs, plus four key buffers built from those fields. With Pack = 1 there is no padding, so
 * the row marshals to exactly 80 bytes (11 + 1 + 15 + 11 + 21 + 21). Each ByValTStr field reserves
 * its whole SizeConst in bytes, including the terminating null, so ID keeps at most 10 characters
 * and PatientID at most 20. The key structs repeat the row's field sizes, so resizing a row field
 * means resizing it in every key too.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    //50000651
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SENTANDRECEIVED
    {
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (10+1))]
        public string ID;
        // [collDataType=adUnsignedTinyInt] size=1 default=NULL
        public byte SentOrReceived;
        // [collDataType=adVarChar] size=15 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (14 + 1))]
        public string SentDate;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (10+1))]
        public string MailNo;
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string PatientID;
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string StaffID;
    }

    /// <summary>
    /// An 11-byte buffer that carries only ID, laid out like the first field of SENTANDRECEIVED.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SENTANDRECEIVED_KEY1
    {
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (10+1))]
        public string ID;
    }

    /// <summary>
    /// Marshals to 12 bytes: the one-byte SentOrReceive is followed directly by MailNo, with no gap
    /// because Pack = 1.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SENTANDRECEIVED_KEY2
    {
        // [collDataType=adUnsignedTinyInt] size=1 default=NULL
        public byte SentOrReceive;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (10+1))]
        public string MailNo;
    }

    /// <summary>
    /// Marshals to 22 bytes: the flag byte, then the 21-byte PatientID, which holds up to 20
    /// characters.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SENTANDRECEIVED_KEY5
    {
        // [collDataType=adUnsignedTinyInt] size=1 default=NULL
        public byte SentOrReceive;
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string PatientID;
    }

    /// <summary>
    /// Marshals to 36 bytes with PatientID first and SentDate second, the reverse of their order in
    /// the row. Layout is positional, so swapping these fields changes the byte image.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct SENTANDRECEIVED_KEY6
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2 * 10 + 1))]
        public string PatientID;
        // [collDataType=adVarChar] size=15 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (14 + 1))]
        public string SentDate;
    }
}
