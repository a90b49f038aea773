/*
 * Packed ANSI layouts for reservation records and three single-field keys. Reservation reads Date
 * as yyyyMMdd and FromTime and ToTime as HHmm. It joins Date and ToTime for DateTime.ParseExact
 * and compares times as strings, so times must stay four zero-padded digits.
 */
using System;
using System.Runtime.InteropServices;

namespace Rise.MiviLia.Database.Table
{
    /// <summary>
    /// Packs to 306 bytes. ChairID and ReservationCategory are matched against CategoryID of the
    /// chair and reservation-type categories, and an empty PatientReg is drawn as a blocked slot.
    /// Confirmation holds Reservation.Confirmation values, and records with any other value are
    /// skipped when drawing. Note holds up to 200 bytes and is shown HTML-encoded.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct RESERVATION
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (20+1))]
        public string ReservationReg;
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string PatientReg;
        // [collDataType=adVarChar] size=9 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (8+1))]
        public string Date;
        // [collDataType=adVarChar] size=5 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (4+1))]
        public string FromTime;
        // [collDataType=adVarChar] size=5 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (4+1))]
        public string ToTime;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (10+1))]
        public string ChairID;
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string DoctorID;
        // [collDataType=adChar] size=11 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (10+1))]
        public string ReservationCategory;
        // [collDataType=adUnsignedTinyInt] size=1 default=NULL
        public byte Confirmation;
        // [collDataType=adChar] size=201 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*100+1))]
        public string Note;
    }
    /// <summary>
    /// Holds ReservationReg alone, 21 bytes.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct RESERVATION_KEY1
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (20+1))]
        public string ReservationReg;
    }
    /// <summary>
    /// Holds PatientReg alone, 21 bytes.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct RESERVATION_KEY2
    {
        // [collDataType=adChar] size=21 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (2*10+1))]
        public string PatientReg;
    }
    /// <summary>
    /// Holds Date alone, 9 bytes.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct RESERVATION_KEY7
    {
        // [collDataType=adVarChar] size=9 default=NULL
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (8+1))]
        public string Date;
    }
}
