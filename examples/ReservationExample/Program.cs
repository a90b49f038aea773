/*
 * Parses the begin and end dates and opens one Reservation on the database folder. Before
 * disposing it, the program writes the booking and availability tables as two HTML files and
 * prints the next consultation date counted from the begin date.
 */
using System;
using System.Globalization;
using System.IO;
using Rise.MiviLia.Reservation;

namespace ReservationExample
{
    /// <summary>
    /// 予約簿作成（Rise.MiviLia.Reservation）の使用例：指定期間の予約簿と予約空き状況をHTMLファイルに書き出す。
    /// 引数：データベースフォルダー 開始日(yyyy/MM/dd) 終了日(yyyy/MM/dd) [出力フォルダー]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // ParseExact with the invariant culture accepts only four-digit year, month and day
            // separated by slashes. A hyphenated date or a missing argument throws before any file
            // is written.
            DateTime beginDate = DateTime.ParseExact(args[1], "yyyy/MM/dd", CultureInfo.InvariantCulture);
            DateTime endDate = DateTime.ParseExact(args[2], "yyyy/MM/dd", CultureInfo.InvariantCulture);
            string outFolder = 3 < args.Length ? args[3] : Directory.GetCurrentDirectory();

            using (Reservation reservation = new Reservation(args[0]))
            {
                File.WriteAllText(Path.Combine(outFolder, "ReservationTable.html"), reservation.GetReservationTableHtml(beginDate, endDate));
                File.WriteAllText(Path.Combine(outFolder, "PossibleReservationTable.html"), reservation.GetPossibleReservationTableHtml(beginDate, endDate));
                Console.WriteLine("次の診療日: " + reservation.GetNextConsultationDate(beginDate).ToString("yyyy/MM/dd"));
            }
            Console.WriteLine("予約簿を出力しました。(" + outFolder + ")");
        }
    }
}
