/*
 * Packed ANSI layouts for doctor records: the full record and two keys, each key holding one of
 * its fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    /// <summary>
    /// ID (21 bytes) then Type (41 bytes), 62 bytes; Reservation matches ID against
    /// RESERVATION.DoctorID and shows Type.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct DOCTOR
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
        // [collDataType=adChar] size=41 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*20+1))]
        public string Type;
    }
    /// <summary>
    /// Matches the first 21 bytes of DOCTOR.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct DOCTOR_KEY1
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string ID;
    }
    /// <summary>
    /// Holds Type alone in its own 41-byte layout.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct DOCTOR_KEY2
    {
        // [collDataType=adChar] size=41 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*20+1))]
        public string Type;
    }
}
