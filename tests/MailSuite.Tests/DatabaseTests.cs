/*
 * Tests the database layer on a fresh database. Each instance (xUnit makes one per test) creates a
 * GUID-named folder under the temp directory through TestInstall.CreateDatabase, and Dispose
 * deletes it. Rows are seeded with DbCall through Insert. They are read back through BtrData's
 * list and key lookups, or through Get for a raw primary-key read. The cases cover patient search,
 * photo and slideshow tables, reference tables, reservation key numbering and the sent/received
 * history numbering done by MailUtility.
 */
using System;
using System.IO;
using System.Linq;
using Rise.MiviLia.Database;
using Rise.MiviLia.Database.Table;
using Rise.MiviLia.Log;
using Rise.MiviLia.Mail;
using Xunit;

namespace MailSuite.Tests
{
    public class DatabaseTests : IDisposable
    {
        private const string P1 = "0000000001";
        private const string P2 = "0000000002";
        private readonly string folder = TestInstall.CreateDatabase(Path.Combine(Path.GetTempPath(), "db-" + Guid.NewGuid().ToString("N")));

        /// <summary>
        /// The recursive delete throws IOException if any file under the folder is still open, so
        /// every DbCall and BtrData must be disposed by then.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>DbCall でレコードを登録する</summary>
        internal static void Insert(string folder, DbSpec.No dbNo, params object[] records)
        {
            using (DbCall db = new DbCall(folder, EngineType.Lite))
            {
                Assert.Equal(0, db.Open(dbNo, 0));
                foreach (object record in records)
                {
                    object data = record;
                    Assert.Equal(0, db.InsertData(dbNo, ref data, record.GetType()));
                }
                db.Close(dbNo);
            }
        }

        /// <summary>DbCall で主キーのレコードを読む（無い場合は null）</summary>
        private object Get(DbSpec.No dbNo, Type type, object key)
        {
            using (DbCall db = new DbCall(folder, EngineType.Lite))
            {
                db.Open(dbNo, 0);
                object data = new object();
                return db.GetData(dbNo, 5, ref data, type, key, 0) == 0 ? data : null;
            }
        }

        [Fact]
        public void 患者をID_一覧_名前_かな_表示ID_性別で検索する()
        {
            // Seeds four patients: two active 山田 entries, a third 山田 marked IsDeleted = 1, and
            // show ID 201 with another family name.
            Insert(folder, DbSpec.No.PATIENT,
                new PATIENT { ID = P1, ShowID = "101", Name = "山田 太郎", Namekana = "ﾔﾏﾀﾞ ﾀﾛｳ", Sex = "0" },
                new PATIENT { ID = P2, ShowID = "102", Name = "山田 花子", Namekana = "ﾔﾏﾀﾞ ﾊﾅｺ", Sex = "1" },
                new PATIENT { ID = "0000000003", ShowID = "103", Name = "山田 次郎", Namekana = "ﾔﾏﾀﾞ ｼﾞﾛｳ", Sex = "0", IsDeleted = 1 },
                new PATIENT { ID = "0000000004", ShowID = "201", Name = "佐藤 一郎", Namekana = "ｻﾄｳ ｲﾁﾛｳ", Sex = "0" });
            using (BtrData data = new BtrData(folder, EngineType.Lite))
            {
                Assert.Equal("山田 花子", data.GetPatient(P2).Value.Name);
                Assert.Null(data.GetPatient("0000000009"));
                // 削除された患者は一覧・検索に出ない
                Assert.Equal(new[] { "101", "102", "201" }, data.GetPatientList().Select(p => p.ShowID));
                Assert.Equal(new[] { "101", "102" }, data.GetPatientListByName("山田").Select(p => p.ShowID));
                // 全角カナは半角に変換して検索する
                Assert.Equal(new[] { "101", "102" }, data.GetPatientListByKana("ヤマダ").Select(p => p.ShowID));
                Assert.Equal(new[] { "201" }, data.GetPatientList("201", null, null).Select(p => p.ShowID));
                // 表示IDと名前の両方、性別で絞り込む
                Assert.Equal(new[] { "101" }, data.GetPatientList("101", "ヤマダ", null).Select(p => p.ShowID));
                Assert.Equal(new[] { "102" }, data.GetPatientList(null, "山田", "1").Select(p => p.ShowID));
                // No hit gives null, not an empty list: show ID 201 exists, but not as a 山田.
                Assert.Null(data.GetPatientList("201", "山田", null));
            }
        }

        [Fact]
        public void 患者ごとの写真_スライドショー_WC写真は削除分を除き他の患者の手前で止まる()
        {
            // Each table gets P1 and P2 rows, so every per-patient list has to stop at P1's rows.
            // PHOTO also holds a deleted P1 photo, 0002.
            Insert(folder, DbSpec.No.PHOTO, new PHOTO { ID = P1, PhotoNo = "0001" }, new PHOTO { ID = P1, PhotoNo = "0002", bIsDelete = 1 }, new PHOTO { ID = P2, PhotoNo = "0003" });
            Insert(folder, DbSpec.No.PHOTO2, new PHOTO2 { ID = P1, PhotoNo = "0001" }, new PHOTO2 { ID = P2, PhotoNo = "0002" });
            Insert(folder, DbSpec.No.SLIDESHOW, new SLIDESHOW { ID = P1, No = "01", Date = "20261201", Title = "術前" }, new SLIDESHOW { ID = P2, No = "02", Date = "20261101" });
            Insert(folder, DbSpec.No.WCPHOTOEX, new WCPHOTOEX { ID = P1, No = "01", Date = "20261201", Comment = "所見" }, new WCPHOTOEX { ID = P2, No = "02", Date = "20261101" });
            Insert(folder, DbSpec.No.WCPHOTOEXIMG, new WCPHOTOEXIMG { ID = P1, No = "01", SubNo = "1", PhotoNo = "0001" },
                new WCPHOTOEXIMG { ID = P1, No = "01", SubNo = "2", PhotoNo = "0002" }, new WCPHOTOEXIMG { ID = P1, No = "02", SubNo = "1", PhotoNo = "0009" });
            Insert(folder, DbSpec.No.WCPHOTOEXTEXT, new WCPHOTOEXTEXT { ID = P1, No = "01", SubNo = "1", Text = "経過良好" }, new WCPHOTOEXTEXT { ID = P1, No = "02", SubNo = "1", Text = "別" });
            using (BtrData data = new BtrData(folder, EngineType.Lite))
            {
                // The list drops the deleted 0002 and P2's 0003, yet a key lookup still returns
                // 0002 with its flag set.
                Assert.Equal(new[] { "0001" }, data.GetPhotoList(P1).Select(p => p.PhotoNo));
                Assert.Equal(1, data.GetPhoto(P1, "0002").Value.bIsDelete);
                // 0009 appears only as an image reference in WCPHOTOEXIMG, so there is no PHOTO
                // row for it.
                Assert.Null(data.GetPhoto(P1, "0009"));
                Assert.Equal(new[] { "0001" }, data.GetPhoto2List(P1).Select(p => p.PhotoNo));
                Assert.Equal("0002", data.GetPhoto2(P2, "0002").Value.PhotoNo);
                Assert.Equal(new[] { "01" }, data.GetSlideshowList(P1).Select(s => s.No));
                Assert.Equal("術前", data.GetSlideshow(P1, "01").Value.Title);
                Assert.Equal(new[] { "01" }, data.GetWcPhotoExList(P1).Select(w => w.No));
                Assert.Equal("所見", data.GetWcPhotoEx(P1, "01").Value.Comment);
                // Images and texts are selected by patient and No. No 01 gives SubNos 1 and 2 in
                // order, and P1's No 02 rows stay out.
                Assert.Equal(new[] { "0001", "0002" }, data.GetWcPhotoExImgList(P1, "01").Select(i => i.PhotoNo));
                Assert.Equal(new[] { "経過良好" }, data.GetWcPhotoExTextList(P1, "01").Select(t => t.Text));
            }
        }

        [Fact]
        public void 参照テーブルをキーと一覧で取得する()
        {
            // OWNER gets two rows with the same name, and CATEGORY gets two rows with CategoryID
            // 01 under FIDs 0 and 1.
            Insert(folder, DbSpec.No.PATIENT2, new PATIENT2 { ID = P1 });
            Insert(folder, DbSpec.No.OWNER, new OWNER { OwnerName = "鈴木" }, new OWNER { OwnerName = "鈴木" }, new OWNER { OwnerName = "田中" });
            Insert(folder, DbSpec.No.CONDITION, new CONDITION { Name = "良好" }, new CONDITION { Name = "要観察" });
            Insert(folder, DbSpec.No.DOCTOR, new DOCTOR { ID = "01", Type = "院長" }, new DOCTOR { ID = "02", Type = "勤務医" });
            Insert(folder, DbSpec.No.CATEGORY, new CATEGORY { FID = "0", CategoryID = "01", CategoryName = "チェア1" },
                new CATEGORY { FID = "0", CategoryID = "02", CategoryName = "チェア2" }, new CATEGORY { FID = "1", CategoryID = "01", CategoryName = "診察", Color = 0xC8C8FA });
            Insert(folder, DbSpec.No.MATERIAL, new MATERIAL { MaterialNo = "M001" });
            Insert(folder, DbSpec.No.IMGTYPE, new IMGTYPE { Name = "口腔内" }, new IMGTYPE { Name = "X線" });
            using (BtrData data = new BtrData(folder, EngineType.Lite))
            {
                Assert.Equal(P1, data.GetPatient2(P1).Value.ID);
                // Both rows named 鈴木 come back, so owner names need not be unique.
                Assert.Equal(2, data.GetOwnerList("鈴木").Count);
                // Where the test does not depend on the returned order, names are sorted ordinally
                // before comparing.
                Assert.Equal(new[] { "良好", "要観察" }, data.GetConditionList().Select(c => c.Name).OrderBy(n => n, StringComparer.Ordinal));
                Assert.Equal("勤務医", data.GetDoctor("02").Value.Type);
                Assert.Null(data.GetDoctor("03"));
                Assert.Equal(new[] { "01", "02" }, data.GetDoctorList().Select(d => d.ID).OrderBy(n => n, StringComparer.Ordinal));
                // ReservationType finds the FID 1 row and its color, not the chair that shares
                // CategoryID 01.
                Assert.Equal(0xC8C8FAu, data.GetCategory(CategoryType.ReservationType, "01").Value.Color);
                Assert.Equal(new[] { "チェア1", "チェア2" }, data.GetCategoryList(CategoryType.Chair).Select(c => c.CategoryName));
                Assert.NotNull(data.GetMaterial("M001"));
                Assert.Null(data.GetMaterial("M002"));
                Assert.Equal(new[] { "X線", "口腔内" }, data.GetImgTypeList().Select(i => i.Name).OrderBy(n => n, StringComparer.Ordinal));
            }
        }

        [Fact]
        public void 予約は当日の連番で採番され予約登録キー_患者_日付範囲で取得できる()
        {
            // Taken from the clock because the generated keys carry the current date, not the
            // reservation's Date.
            string today = DateTime.Now.ToString("yyyyMMdd");
            Insert(folder, DbSpec.No.RESERVATION, new RESERVATION { ReservationReg = "R1", PatientReg = P2, Date = "20261229", FromTime = "0900", ToTime = "0930" },
                new RESERVATION { ReservationReg = "R2", PatientReg = P2, Date = "20261230", FromTime = "0900", ToTime = "0930" });
            using (BtrData data = new BtrData(folder, EngineType.Lite))
            {
                // 読み取り専用でオープンした後も登録できる
                Assert.Equal("20261229", data.GetReservation("R1").Value.Date);
                data.InsertReservation(new RESERVATION { PatientReg = P1, Date = "20261227", FromTime = "1000", ToTime = "1030", ChairID = "01", Note = "定期検診" });
                data.InsertReservation(new RESERVATION { PatientReg = P1, Date = "20261228", FromTime = "1100", ToTime = "1130", ChairID = "01" });
                // A key is "000", then today's yyyyMMdd, then a nine-digit counter starting at 0.
                // The first numbered reservation therefore ends in 000000000 and the second in
                // 000000001, even though R1 and R2 were already inserted directly.
                string first = "000" + today + "000000000";
                string second = "000" + today + "000000001";
                Assert.Equal("定期検診", data.GetReservation(first).Value.Note);
                Assert.Equal("20261228", data.GetReservation(second).Value.Date);
                // Only P1's two numbered reservations are returned, first then second; P2's R1 and
                // R2 are left out.
                Assert.Equal(new[] { first, second }, data.GetReservationList(P1).Select(r => r.ReservationReg));
                // The range includes both end days. It brings back second and R1, while the first
                // numbered reservation (an earlier Date) and R2 (a later one) fall outside.
                Assert.Equal(new[] { second, "R1" }, data.GetReservationList(new DateTime(2026, 12, 28), new DateTime(2026, 12, 29)).Select(r => r.ReservationReg));

                // 採番した予約登録キーが既にある場合は登録に失敗し例外
                Insert(folder, DbSpec.No.RESERVATION, new RESERVATION { ReservationReg = "000" + today + "000000002", PatientReg = P2, Date = "20261231" });
                Assert.Throws<Exception>(() => data.InsertReservation(new RESERVATION { PatientReg = P1, Date = "20261231", FromTime = "0900", ToTime = "0930", ChairID = "01" }));
            }
        }

        [Fact]
        public void 送受信履歴はIDとメール番号を続けて採番し受信分はメール番号に数えない()
        {
            // The seeded received row has ID 0000000001 and MailNo 0000000005. New IDs continue
            // after it, while mail numbers start from 0000000001, so its MailNo is not counted.
            Insert(folder, DbSpec.No.SentAndReceived, new SENTANDRECEIVED { ID = "0000000001", SentOrReceived = 1, SentDate = "20261201090000", MailNo = "0000000005", PatientID = P1 });
            string mailNo1, mailNo2;
            // Each call returns true on success and hands back the new mail number; the third
            // argument ends up in StaffID.
            Assert.True(MailUtility.InsertSentAndReceived(folder, P1, "01", out mailNo1, LogFile.Instance));
            Assert.True(MailUtility.InsertSentAndReceived(folder, P2, "02", out mailNo2, LogFile.Instance));
            Assert.Equal(new[] { "0000000001", "0000000002" }, new[] { mailNo1, mailNo2 });
            // The second call's row has ID 0000000003, following the seeded 0000000001 and the
            // first call's 0000000002.
            var row = (SENTANDRECEIVED)Get(DbSpec.No.SentAndReceived, typeof(SENTANDRECEIVED), new SENTANDRECEIVED_KEY1 { ID = "0000000003" });
            Assert.Equal(new[] { "0000000002", P2, "02" }, new[] { row.MailNo, row.PatientID, row.StaffID });
            // New rows are written with SentOrReceived 0, unlike the seeded received row.
            Assert.Equal(0, row.SentOrReceived);
        }
    }
}
