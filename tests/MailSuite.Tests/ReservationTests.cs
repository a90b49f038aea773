/*
 * Each test builds a small reservation database: one active and one deleted patient, a doctor, a
 * chair and a category, and two reservations on Monday 2026/12/28. The tests check the HTML tables
 * and the next-consultation-date search of the Reservation class, used here under the alias
 * ReservationBook. The tables are checked by splitting on "<tr>" and reading background colours in
 * cell order.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Rise.MiviLia.Database;
using Rise.MiviLia.Database.Table;
using Rise.MiviLia.Utility;
using Xunit;
using ReservationBook = Rise.MiviLia.Reservation.Reservation;

namespace MailSuite.Tests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test gets its own database folder, which
    /// Dispose deletes.
    /// </summary>
    public class ReservationTests : IDisposable
    {
        /// <summary>2026/12/28（月）：診療 9:00-12:30, 14:00-19:00、翌日から休診日</summary>
        private static readonly DateTime Monday = new DateTime(2026, 12, 28);
        private readonly string folder = TestInstall.CreateDatabase(Path.Combine(Path.GetTempPath(), "rsv-" + Guid.NewGuid().ToString("N")));

        public ReservationTests()
        {
            // The active patient's name holds <, > and & to exercise HTML encoding. The second
            // patient is flagged as deleted, so its reservation must not appear.
            DatabaseTests.Insert(folder, DbSpec.No.PATIENT, new PATIENT { ID = "0000000001", ShowID = "101", Name = "<山田> & 太郎", Sex = "0" },
                new PATIENT { ID = "0000000002", ShowID = "102", Name = "削除 患者", Sex = "1", IsDeleted = 1 });
            DatabaseTests.Insert(folder, DbSpec.No.DOCTOR, new DOCTOR { ID = "01", Type = "院長" });
            // The FID "0" row's name appears as the chair heading, and the FID "1" row's name
            // appears in the reservation cell.
            DatabaseTests.Insert(folder, DbSpec.No.CATEGORY, new CATEGORY { FID = "0", CategoryID = "01", CategoryName = "チェア1" },
                new CATEGORY { FID = "1", CategoryID = "01", CategoryName = "診察", Color = 0xC8C8FA });
            DatabaseTests.Insert(folder, DbSpec.No.RESERVATION,
                new RESERVATION { ReservationReg = "R1", PatientReg = "0000000001", Date = "20261228", FromTime = "1000", ToTime = "1030", ChairID = "01", DoctorID = "01", ReservationCategory = "01", Note = "定期検診" },
                new RESERVATION { ReservationReg = "R2", PatientReg = "0000000002", Date = "20261228", FromTime = "1100", ToTime = "1130", ChairID = "01", DoctorID = "01", ReservationCategory = "01" });
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>表の行（先頭の行から）</summary>
        private static string[] Rows(string html)
        {
            // Skip(1) drops the text before the first row, so index 0 is the heading row.
            return html.Split(new[] { "<tr>" }, StringSplitOptions.None).Skip(1).ToArray();
        }

        /// <summary>行のセルの背景色</summary>
        private static string[] Colors(string row)
        {
            // Captures each background-color value in the order the cells appear.
            return Regex.Matches(row, "background-color: ([^;]+);").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void 予約簿は設定の時間帯で時間外を灰色にし有効な患者の予約を表示する()
        {
            // 見出し + 9:00～18:45 の 15 分枠
            string[] rows = Rows(new ReservationBook(folder).GetReservationTableHtml(Monday, Monday));
            // From 9:00 to 19:00 is 10 hours of four slots each, so 40 rows. Row 1 + k is 9:00
            // plus 15k minutes, so rows[37] is 18:00.
            Assert.Equal(1 + 40, rows.Length);
            Assert.Contains("2026/12/28", rows[0]);
            // Mono の WebUtility.HtmlEncode は漢字・かなも数値文字参照にするため、復号して比べる
            Assert.Contains("チェア1", WebUtility.HtmlDecode(rows[0]));
            Assert.Contains("<b>9:00</b>", rows[1]);
            Assert.Contains("<b>18:00</b>", rows[37]);
            Assert.Equal("#fff", Colors(rows[1])[1]);
            Assert.Equal("Silver", Colors(rows[1 + 14])[1]);    // 12:30
            // The 10:00-10:30 reservation covers two 15-minute slots, hence rowspan 2.
            Assert.Contains("rowspan=\"2\"", rows[1 + 4]);        // 10:00
            // The name's "<" is encoded as &lt;.
            Assert.Contains("[101] &lt;", rows[1 + 4]);
            Assert.Contains("[101] <山田> & 太郎<br>2026/12/28 10:00 - 10:30(30分)<br>院長<br>診察<br>定期検診", WebUtility.HtmlDecode(rows[1 + 4]));
            // 削除された患者の予約は表示しない（11:00）
            Assert.DoesNotContain("rowspan", rows[1 + 8]);
            Assert.DoesNotContain("削除", WebUtility.HtmlDecode(string.Join("", rows)));

            string ini = Path.Combine(folder, "GlobalSetting.ini");
            IniFileUtility.Instance.SetProfileString("Appoint", "FromH", "10", ini);
            // With FromH 10 and ToM 30, the 38 slots run from 10:00 to 19:30. rows[37] is 10:00
            // plus 36 × 15 minutes, which is 19:00.
            IniFileUtility.Instance.SetProfileString("Appoint", "ToM", "30", ini);
            rows = Rows(new ReservationBook(folder).GetReservationTableHtml(Monday, Monday));
            Assert.Equal(1 + 38, rows.Length);
            Assert.Contains("<b>10:00</b>", rows[1]);
            Assert.Contains("<b>19:00</b>", rows[37]);
        }

        [Fact]
        public void 予約空き状況は予約済みの枠を予約不可色にし休診日は全て時間外にする()
        {
            // 行：12/28 見出し、12/28 チェア1、12/29 見出し、12/29 チェア1（先頭のセルはチェア名）
            string[] rows = Rows(new ReservationBook(folder).GetPossibleReservationTableHtml(Monday, Monday.AddDays(1)));
            // Two days, each with a heading row and one chair row.
            Assert.Equal(4, rows.Length);
            // Skipping the chair name leaves one colour per slot, with index k for 9:00 plus 15k
            // minutes.
            string[] monday = Colors(rows[1]).Skip(1).ToArray();
            Assert.Equal(40, monday.Length);
            // 9:00, 10:00, 10:15, 10:30, 11:00（削除された患者）, 12:30
            Assert.Equal(new[] { "#fff", "#FF8080", "#FF8080", "#fff", "#fff", "Silver" },
                new[] { monday[0], monday[4], monday[5], monday[6], monday[8], monday[14] });
            // 12/29 is a closed day, so every slot is Silver.
            Assert.Equal(new[] { "Silver" }, Colors(rows[3]).Skip(1).Distinct());
        }

        [Fact]
        public void 次の診療日は休診日ファイルの日を飛ばし星印の付いた日は休診日でない()
        {
            ReservationBook book = new ReservationBook(folder);
            // 2026.off の 12/29～31、2027.off の 1/1～3
            Assert.Equal(new DateTime(2027, 1, 4), book.GetNextConsultationDate(Monday.AddHours(15)));
            File.WriteAllText(Path.Combine(folder, "2026.off"), "2026.12.29\r\n2026.12.30*\r\n2026.12.31\r\n");
            // After the rewrite, only 12/29 and 12/31 stay closed, so the search from Monday stops
            // at 12/30.
            Assert.Equal(new DateTime(2026, 12, 30), book.GetNextConsultationDate(Monday));
        }
    }
}
