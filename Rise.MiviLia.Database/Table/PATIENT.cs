/*
 * Packed ANSI layouts for patient records: the full record and four keys, each holding one of its
 * fields. String fields are null-terminated buffers of SizeConst bytes. A 2*10+1 buffer fits ten
 * two-byte characters or twenty single-byte ones, and longer values are cut when marshalled.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    /// <summary>
    /// Packs to 167 bytes. Reservation's ExistsPatient counts a record only when IsDeleted is 0,
    /// the render code joins ID to RESERVATION.PatientReg and shows ShowID and Name, and
    /// PatientComparer compares records by ID alone.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PATIENT
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ShowID;
        // [collDataType=adChar] size=61 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*30+1))]
        public string Name;
        // [collDataType=adChar] size=61 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*30+1))]
        public string Namekana;
        // [collDataType=adChar] size=2 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (1+1))]
        public string Sex;
        // [collDataType=adUnsignedTinyInt] size=1 default=NULL
        public byte IsDeleted;
    }
    /// <summary>
    /// Matches the first 21 bytes of PATIENT.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PATIENT_KEY1
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
    }
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PATIENT_KEY2
    {
        // [collDataType=adChar] size=61 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*30+1))]
        public string Name;
    }
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PATIENT_KEY3
    {
        // [collDataType=adChar] size=61 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*30+1))]
        public string Namekana;
    }
    /// <summary>
    /// Holds ShowID, PATIENT's second field, in its own 21-byte layout.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct PATIENT_KEY4
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ShowID;
    }
}
