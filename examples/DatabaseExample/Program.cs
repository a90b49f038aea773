/*
 * Console sample that takes a database folder as its only argument. It inserts a patient, a doctor
 * and two categories through DbCall and disposes that connection. It then opens BtrData on the
 * same folder, adds a reservation for today and prints every patient and today's reservations. The
 * reservation reuses the patient ID and the "01" chair, doctor and category codes inserted just
 * before.
 */
using System;
using Rise.MiviLia.Database;
using Rise.MiviLia.Database.Table;

namespace DatabaseExample
{
    /// <summary>
    /// データベース層（Rise.MiviLia.Database）の使用例：DbCallでレコードを登録し、BtrDataで予約を登録・一覧する。
    /// 引数：データベースフォルダー（btrcreateで作成済みのもの）
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // The folder argument is required, because args[0] is read without a length check.
            string databaseFolder = args[0];
            string today = DateTime.Today.ToString("yyyyMMdd");

            // レコードの登録（既に登録済みの場合はStatus=5：重複キー）
            using (DbCall dbCall = new DbCall(databaseFolder, EngineType.Lite))
            {
                Insert(dbCall, DbSpec.No.PATIENT, new PATIENT { ID = "0000000001", ShowID = "1", Name = "山田 太郎", Namekana = "ﾔﾏﾀﾞ ﾀﾛｳ", Sex = "0" });
                Insert(dbCall, DbSpec.No.DOCTOR, new DOCTOR { ID = "01", Type = "院長" });
                // FID holds the CategoryType as its decimal number through ToString("D"). This
                // keeps the chair and the reservation type apart, although both use CategoryID
                // "01".
                Insert(dbCall, DbSpec.No.CATEGORY, new CATEGORY { FID = CategoryType.Chair.ToString("D"), CategoryID = "01", CategoryName = "チェア1", Color = 0xFFFFFF });
                Insert(dbCall, DbSpec.No.CATEGORY, new CATEGORY { FID = CategoryType.ReservationType.ToString("D"), CategoryID = "01", CategoryName = "診察", Color = 0xC8C8FA });
            }

            using (BtrData btrData = new BtrData(databaseFolder, EngineType.Lite))
            {
                // 予約の登録（予約登録キーはシステム管理テーブルで採番される）
                btrData.InsertReservation(new RESERVATION { PatientReg = "0000000001", Date = today, FromTime = "1000", ToTime = "1030", ChairID = "01", DoctorID = "01", ReservationCategory = "01", Confirmation = (byte)Reservation.Confirmation.No, Note = "定期検診" });

                foreach (PATIENT patient in btrData.GetPatientList())
                {
                    Console.WriteLine("患者: {0} {1} {2}", patient.ID, patient.ShowID, patient.Name);
                }
                foreach (RESERVATION reservation in btrData.GetReservationList(DateTime.Today, DateTime.Today))
                {
                    Console.WriteLine("予約: {0} {1} {2}-{3} {4}", reservation.ReservationReg, reservation.Date, reservation.FromTime, reservation.ToTime, reservation.Note);
                }
            }
        }

        /// <summary>テーブルを開いてレコードを登録する</summary>
        static void Insert(DbCall dbCall, DbSpec.No dbNo, object record)
        {
            dbCall.Open(dbNo, 0);
            // The status is only printed and never checked, so a second run carries on past rows
            // that already exist. The record goes by ref, as InsertData requires, and its runtime
            // type is passed alongside.
            int status = dbCall.InsertData(dbNo, ref record, record.GetType());
            Console.WriteLine("{0}: Status={1}", dbNo, status);
        }
    }
}
