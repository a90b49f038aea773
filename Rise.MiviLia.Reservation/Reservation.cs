/*
 * Renders reservations as two HTML 4.01 tables for a date range. The constructor loads opening and
 * closing times, weekly consultation periods and two colors from GlobalSetting.ini in the database
 * folder. Both render methods then open a BtrData Lite connection, read reservations, patients and
 * categories, and walk 15-minute slots from opening to closing for each date.
 * GetReservationTableHtml draws one column per chair with merged cells for each reservation, while
 * GetPossibleReservationTableHtml draws one row per chair with cells colored by availability.
 * IsHoliday, IsOffTime and ExistsPatient decide cell colors and which reservations count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Rise.MiviLia.Database;
using Rise.MiviLia.Database.Table;
using Rise.MiviLia.Log;
using Rise.MiviLia.Utility;

namespace Rise.MiviLia.Reservation
{
    public class Reservation : IDisposable
    {
        #region 変数の宣言
        /// <summary>
        /// Folder holding GlobalSetting.ini, the per-year .off holiday files and the database that
        /// BtrData opens.
        /// </summary>
        private string databaseFolder;

        /// <summary>
        /// 予約診療時間帯
        /// </summary>
        private struct ConsultationTime
        {
            /// <summary>
            /// Bounds are hour-minute numbers in the form "Hmm" produces, such as 905 for 9:05 or
            /// 1430 for 14:30; IsOffTime treats each From as inclusive and each To as exclusive.
            /// </summary>
            public ushort FromAM;
            public ushort ToAM;
            public ushort FromPM;
            public ushort ToPM;
        }

        /// <summary>
        /// One entry per index 0 to 6, read by (int)DayOfWeek in IsOffTime; an entry left at all
        /// zeros makes every time of that day an off time, because 0 &lt;= hm &lt; 0 never holds.
        /// </summary>
        private ConsultationTime[] consultationTimes = new ConsultationTime[7];

        /// <summary>
        /// Per chair, the rows still covered by a merged cell in GetReservationTableHtml; it is
        /// recreated for each date, so it only carries state between the slots of one day.
        /// </summary>
        private int[] rowspanCounts;
        #endregion

        #region GlobalSetting
        /// <summary>
        /// Start and end of the displayed day; each pair stays 0 if LoadGlobalSetting rejects it or
        /// stops before reaching it.
        /// </summary>
        private ushort openingHour;
        private ushort openingMinute;
        private ushort closingHour;
        private ushort closingMinute;

        /// <summary>
        /// offColor fills holidays and off times; impossibleColor marks blocked or booked slots.
        /// </summary>
        private Color offColor;
        private Color impossibleColor;
        #endregion

        /// <summary>
        /// Only reachable through the public constructor, so no instance skips settings loading.
        /// </summary>
        private Reservation()
            : base()
        {
        }

        public Reservation(string databaseFolder)
            : this()
        {
            // The folder must be set first because LoadGlobalSetting builds its ini path from it;
            // LoadGlobalSetting's result is not checked, so rejected values keep their defaults.
            this.databaseFolder = databaseFolder;
            this.LoadGlobalSetting();
        }

        /// <summary>
        /// Holds no resources; each render method opens and disposes its own BtrData.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// その日が休診日であるか否かを返す。
        /// </summary>
        private bool IsHoliday(DateTime date)
        {
            // The holiday list is a per-year file named after the year with an .off extension,
            // read in full on every call; no file means no holiday.
            string filePath = Path.Combine(this.databaseFolder, date.Year + ".off");
            if (File.Exists(filePath))
            {
                string text = File.ReadAllText(filePath);
                // A day is a holiday when the text contains its "yyyy.MM.dd" form but not that
                // form followed by "*"; an asterisked entry therefore cancels the day even when
                // the plain form is also listed. The time part of the argument is ignored.
                if (text.IndexOf(date.ToString("yyyy.MM.dd*")) < 0 && 0 <= text.IndexOf(date.ToString("yyyy.MM.dd")))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 該当時刻が予約診療時間帯の範囲外であるか否かを返す。
        /// </summary>
        private bool IsOffTime(DateTime time)
        {
            int dy = (int)time.DayOfWeek;
            // hm equals hour * 100 + minute with no leading zero, so integer order matches clock
            // order.
            int hm = int.Parse(time.ToString("Hmm"));

            ConsultationTime consultationTime = this.consultationTimes[dy];
            // Example: with FromAM 900, ToAM 1200, FromPM 1300 and ToPM 1800, 11:45 gives 1145 and
            // is inside, while 12:00 gives 1200 and is off because ToAM is exclusive.
            if (consultationTime.FromAM <= hm && hm < consultationTime.ToAM || consultationTime.FromPM <= hm && hm < consultationTime.ToPM)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 患者リストの中に指定した患者IDの患者（有効）があるか否かを返す。
        /// </summary>
        private bool ExistsPatient(List<PATIENT> patients, string id)
        {
            if (patients != null && 0 < patients.Count)
            {
                // Only records whose ID equals the given one and whose IsDeleted is 0 count, so a
                // deleted record with the same ID does not. A null or empty list returns false.
                IEnumerable<PATIENT> activePatients = patients.Where(p => p.ID == id && p.IsDeleted == 0);
                if (activePatients != null && 0 < activePatients.Count())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Darkens by subtracting m from each channel and clamping at 0, and alpha becomes 255.
        /// With the default 127, (250, 200, 100) becomes (123, 73, 0).
        /// </summary>
        private Color GetDarkColor(Color color, int m = 127)
        {
            // Color.Black is swapped for a fixed green (50, 150, 50) instead of staying black.
            if (color == Color.Black)
            {
                return Color.FromArgb(50, 150, 50);
            }

            return Color.FromArgb(Math.Max(0, color.R - m), Math.Max(0, color.G - m), Math.Max(0, color.B - m));
        }

        /// <summary>
        /// 次の診療日を返す。
        /// </summary>
        public DateTime GetNextConsultationDate(DateTime date)
        {
            // Starts from the day after date with the time cleared and recurses once per
            // consecutive holiday; only the .off file is consulted, not the weekly consultation
            // times.
            DateTime nextDate = date.Date.AddDays(1);
            if (this.IsHoliday(nextDate))
            {
                nextDate = this.GetNextConsultationDate(nextDate);
            }

            return nextDate;
        }

        /// <summary>
        /// GlobalSetting.iniのデータを読み込む。
        /// </summary>
        private bool LoadGlobalSetting()
        {
            // Reads the ini in a fixed order: opening time, closing time, seven consultation
            // periods, then the two colors; a rejected time returns false before the later parts
            // are read.
            string filePath = Path.Combine(this.databaseFolder, "GlobalSetting.ini");

            uint hour = IniFileUtility.Instance.GetAppointTimeFromH(filePath);
            uint minute = IniFileUtility.Instance.GetAppointTimeFromM(filePath);
            // A value above 23 hours or 59 minutes is rejected with a warning.
            if (hour < 0 || 23 < hour || minute < 0 || 59 < minute)
            {
                LogFile.Instance.Write(LogFile.Level.Warning, "予約簿の表示開始時刻が不正です。", null);
                return false;
            }

            this.openingHour = (ushort)hour;
            this.openingMinute = (ushort)minute;

            // The closing time is checked the same way; the opening time is already stored if this
            // check fails.
            hour = IniFileUtility.Instance.GetAppointTimeToH(filePath);
            minute = IniFileUtility.Instance.GetAppointTimeToM(filePath);
            if (hour < 0 || 23 < hour || minute < 0 || 59 < minute)
            {
                LogFile.Instance.Write(LogFile.Level.Warning, "予約簿の表示終了時刻が不正です。", null);
                return false;
            }

            this.closingHour = (ushort)hour;
            this.closingMinute = (ushort)minute;

            // Index i is passed to IniFileUtility as the day number and stored at the same index
            // that IsOffTime reads through DayOfWeek.
            for (int i = 0; i < this.consultationTimes.Count(); i++)
            {
                ConsultationTime consultationTime = new ConsultationTime();
                consultationTime.FromAM = IniFileUtility.Instance.GetAmFrom(filePath, i);
                consultationTime.ToAM = IniFileUtility.Instance.GetAmTo(filePath, i);
                consultationTime.FromPM = IniFileUtility.Instance.GetPmFrom(filePath, i);
                consultationTime.ToPM = IniFileUtility.Instance.GetPmTo(filePath, i);

                this.consultationTimes[i] = consultationTime;
            }

            // Both colors come as Win32 COLORREF values, which FromWin32 reads with red in the low
            // byte.
            int color = (int)IniFileUtility.Instance.GetTrioColorOff(filePath);
            this.offColor = ColorTranslator.FromWin32(color);

            color = (int)IniFileUtility.Instance.GetTrioColorDrConveni(filePath);
            this.impossibleColor = ColorTranslator.FromWin32(color);

            return true;
        }

        #region 予約表
        /// <summary>
        /// 指定した期間の予約簿を作成する。
        /// </summary>
        public string GetReservationTableHtml(DateTime beginDate, DateTime endDate)
        {
            string html = "";
            // The connection stays open until the whole table is built; each reference list is
            // read once and filtered in memory for every slot.
            using (BtrData btrData = new BtrData(this.databaseFolder, EngineType.Lite))
            {
                // The query covers the opening time of the first day through the closing time of
                // the last day.
                DateTime fromTime = beginDate.Date.AddHours(this.openingHour).AddMinutes(this.openingMinute);
                DateTime toTime = endDate.Date.AddHours(this.closingHour).AddMinutes(this.closingMinute);
                List<RESERVATION> reservations = btrData.GetReservationList(fromTime, toTime);

                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">\r\n");
                stringBuilder.Append("<html>\r\n");
                stringBuilder.Append("<head>\r\n");
                stringBuilder.Append("<title></title>\r\n");
                stringBuilder.Append("</head>\r\n");
                stringBuilder.Append("<body style=\"color: #000;\">\r\n");
                stringBuilder.Append("<table cellspacing=\"0\" cellpadding=\"0\" style=\"border: 2px ridge #999; border-collapse: collapse; empty-cells: show;\">");

                List<PATIENT> patients = btrData.GetPatientList();
                List<DOCTOR> doctors = btrData.GetDoctorList();
                List<CATEGORY> chairs = btrData.GetCategoryList(CategoryType.Chair);
                List<CATEGORY> categories = btrData.GetCategoryList(CategoryType.ReservationType);

                // Each date gets a header row of chair names followed by its slot rows, so the
                // chair header repeats for every day.
                for (DateTime date = beginDate; date <= endDate; date = date.AddDays(1))
                {
                    // Reset per date so a merged cell never carries into the next day's rows.
                    this.rowspanCounts = new int[chairs.Count];
                    stringBuilder.Append("<tr>");

                    stringBuilder.Append("<td style=\"background-color: #ccc; border: 2px ridge #999; padding: 3px;\">");
                    stringBuilder.Append("<b>");
                    stringBuilder.Append(date.ToString("yyyy/MM/dd"));
                    stringBuilder.Append("</b>");
                    stringBuilder.Append("</td>");

                    foreach (CATEGORY chair in chairs)
                    {
                        stringBuilder.Append("<td style=\"background-color: #ccc; border: 2px ridge #999; padding: 3px; max-width: 262px; text-align: center; white-space: nowrap;\">");
                        stringBuilder.Append("<b>");
                        stringBuilder.Append(WebUtility.HtmlEncode(chair.CategoryName));
                        stringBuilder.Append("</b>");
                        stringBuilder.Append("</td>");
                    }

                    stringBuilder.Append("</tr>");
                    
                    DateTime beginTime = date.Date.AddHours(this.openingHour).AddMinutes(this.openingMinute);
                    DateTime endTime = date.Date.AddHours(this.closingHour).AddMinutes(this.closingMinute);
                    // One row per 15 minutes from opening up to, but not including, closing; with
                    // opening 9:00 and closing 18:00 that is 36 rows.
                    for (DateTime tempTime = beginTime; tempTime < endTime; tempTime = tempTime.AddMinutes(15))
                    {
                        string holidayOrOffTimeColor = "#fff";
                        // IsHoliday ignores the time of tempTime; the chosen color becomes the
                        // background of both empty and booked cells in this row.
                        if (this.IsHoliday(tempTime) || this.IsOffTime(tempTime))
                        {
                            holidayOrOffTimeColor = ColorTranslator.ToHtml(this.offColor);
                        }

                        // Full-hour rows get a ridge border, half-hour rows a grey groove and
                        // quarter-hour rows a white one, so hours stand out.
                        string borderTop = tempTime.Minute == 0 ? "2px ridge #999" : tempTime.Minute == 30 ? "2px groove #ccc" : "2px groove #fff";

                        stringBuilder.Append("<tr>");
                        stringBuilder.Append(string.Format("<td style=\"background-color: #eee; border-top: {0}; height: 30px; lien-height: 24px; text-align: right; vertical-align: top; white-space: nowrap;\">", borderTop));
                        stringBuilder.Append("<b>");
                        // The time label shows "H:mm" on the hour, minutes only on the half hour
                        // and nothing on quarter hours.
                        if (tempTime.Minute == 0)
                        {
                            stringBuilder.Append(tempTime.ToString("H:mm"));
                        }
                        else if (tempTime.Minute == 30)
                        {
                            stringBuilder.Append(tempTime.ToString("mm"));
                        }

                        stringBuilder.Append("</b>");
                        stringBuilder.Append("</td>");

                        for (int i = 0; i < chairs.Count; i++)
                        {
                            CATEGORY chair = chairs[i];
                            List<RESERVATION> scheduledReservations = null;
                            if (reservations != null && 0 < reservations.Count)
                            {
                                // Only reservations that start exactly at this slot on this chair,
                                // with confirmation No or Yes, are picked; a reservation starting
                                // off the 15-minute grid matches no row.
                                IEnumerable<RESERVATION> slotReservations = from r in reservations
                                                                      where r.ChairID == chair.CategoryID && r.Date == tempTime.ToString("yyyyMMdd") && r.FromTime == tempTime.ToString("HHmm") && (r.Confirmation == (byte)Rise.MiviLia.Database.Reservation.Confirmation.No || r.Confirmation == (byte)Rise.MiviLia.Database.Reservation.Confirmation.Yes)
                                                                      orderby r.FromTime
                                                                      select r;
                                if (slotReservations != null && 0 < slotReservations.Count())
                                {
                                    scheduledReservations = slotReservations.ToList();
                                }
                            }

                            //同じチェア、同じ時刻に有効な予約（予約不可設定を含む）が入っているか。
                            bool isImpossibleReservation = false;
                            if (scheduledReservations != null && 0 < scheduledReservations.Count)
                            {
                                foreach (RESERVATION r in scheduledReservations)
                                {
                                    // A slot is drawn as booked when any picked reservation is a
                                    // blocked slot (empty PatientReg) or belongs to an active
                                    // patient; reservations of only deleted or unknown patients do
                                    // not produce a booked cell.
                                    if (string.IsNullOrEmpty(r.PatientReg) || this.ExistsPatient(patients, r.PatientReg))
                                    {
                                        isImpossibleReservation = true;
                                        break;
                                    }
                                }
                            }

                            if (isImpossibleReservation)
                            {
                                // The merged height comes from the first picked reservation's end
                                // only, and every reservation in the cell shows that same length.
                                string reservationEnd = scheduledReservations.First().Date + scheduledReservations.First().ToTime;
                                DateTime reservationEndTime = DateTime.ParseExact(reservationEnd, "yyyyMMddHHmm", null);
                                TimeSpan ts = reservationEndTime - tempTime;
                                // Counts whole 15-minute steps, rounded down: 10:00 to 10:45 gives
                                // 45 minutes and count 3, while a 20-minute reservation gives 1.
                                int count = (int)ts.TotalMinutes / 15;
                                if (1 < count)
                                {
                                    // Set only for spans above one row. With count 3, the next two
                                    // rows of this chair skip their cell while the counter drops
                                    // to 2 and then 1, and the fourth row draws normally.
                                    this.rowspanCounts[i] = count;
                                }

                                // Cell height is 30 px per covered row, for example 90 px for
                                // count 3.
                                stringBuilder.Append(string.Format("<td rowspan=\"{0}\" style=\"background-color: {1}; border-left: 2px ridge #999; border-top: {2}; height: {3}px; max-height: {3}px; min-height: {3}px; padding: 0; vertical-align: top; max-width: 260px;\">", count, holidayOrOffTimeColor, borderTop, 30 * count));

                                foreach (RESERVATION r in scheduledReservations)
                                {
                                    string patientReg = "---";
                                    string patientName = "---";
                                    // This lookup does not check IsDeleted, so a deleted record
                                    // with the matching ID still supplies the display ID and name;
                                    // unmatched fields show "---".
                                    IEnumerable<PATIENT> matchedPatients = from p in patients
                                                                      where p.ID == r.PatientReg
                                                                      select p;
                                    if (matchedPatients != null && 0 < matchedPatients.Count())
                                    {
                                        patientReg = matchedPatients.First().ShowID;
                                        patientName = matchedPatients.First().Name;
                                    }

                                    string doctorType = "---";
                                    IEnumerable<DOCTOR> matchedDoctors = from d in doctors
                                                                      where d.ID == r.DoctorID
                                                                      select d;
                                    if (matchedDoctors != null && 0 < matchedDoctors.Count())
                                    {
                                        doctorType = matchedDoctors.First().Type;
                                    }

                                    string categoryName = "---";
                                    // The fallback color applies when no reservation-type category
                                    // matches; otherwise the category's COLORREF is converted to
                                    // an HTML color.
                                    string categoryColor = "#fac8c8";
                                    IEnumerable<CATEGORY> matchedCategories = from c in categories
                                                                        where c.CategoryID == r.ReservationCategory
                                                                        select c;
                                    if (matchedCategories != null && 0 < matchedCategories.Count())
                                    {
                                        categoryName = matchedCategories.First().CategoryName;
                                        categoryColor = ColorTranslator.ToHtml(ColorTranslator.FromWin32((int)matchedCategories.First().Color));
                                    }

                                    string darkColor = ColorTranslator.ToHtml(this.GetDarkColor(ColorTranslator.FromHtml(categoryColor)));
                                    // Confirmed reservations get a light background with the
                                    // category color as border; unconfirmed ones reverse this,
                                    // with the category color as background and its darkened form
                                    // as border.
                                    string borderColor = r.Confirmation == (byte)Rise.MiviLia.Database.Reservation.Confirmation.Yes ? categoryColor : darkColor;
                                    string backgroundColor = r.Confirmation == (byte)Rise.MiviLia.Database.Reservation.Confirmation.Yes ? "#f8f8f8" : categoryColor;

                                    // Every value is HTML-encoded before insertion; the minutes
                                    // shown are 15 * count from the merged span, not from this
                                    // reservation's own times.
                                    string htmlText = string.Format("[{0}] {1}<br>{2} {3} - {4}({5}分)<br>{6}<br>{7}<br>{8}", WebUtility.HtmlEncode(patientReg), WebUtility.HtmlEncode(patientName), WebUtility.HtmlEncode(DateTimeUtility.GetDateString(r.Date, DateTimeUtility.DateFormatType.Slash)), WebUtility.HtmlEncode(DateTimeUtility.GetTimeString(r.FromTime)), WebUtility.HtmlEncode(DateTimeUtility.GetTimeString(r.ToTime)), 15 * count, WebUtility.HtmlEncode(doctorType), WebUtility.HtmlEncode(categoryName), WebUtility.HtmlEncode(r.Note));

                                    // Blocked slots replace the text with a fixed label and the
                                    // border with impossibleColor, but keep the background chosen
                                    // by Confirmation.
                                    if (string.IsNullOrEmpty(r.PatientReg))
                                    {
                                        borderColor = ColorTranslator.ToHtml(this.impossibleColor);
                                        htmlText = "予約不可設定";
                                    }

                                    // Inner height subtracts the 4 px border and 3 px padding on
                                    // both sides and adds 2 px for each border between merged
                                    // rows, so count 3 gives 90 + 4 - 14 = 80 px.
                                    stringBuilder.Append(string.Format("<div style=\"background-color: {0}; border: 4px solid {1}; display: block; height: {2}px; margin: 0; max-height: {2}px; min-height: {2}px; padding: 3px; overflow: hidden; white-space: nowrap; max-width: 246px;\">", backgroundColor, borderColor, 30 * count + 2 * (count - 1) - 7 * 2));
                                    stringBuilder.Append(htmlText);
                                    stringBuilder.Append("</div>");
                                }

                                stringBuilder.Append("</td>");
                            }
                            else if (1 < this.rowspanCounts[i])
                            {
                                // A row covered by the merged cell above emits no cell for this
                                // chair, which keeps the column count aligned.
                                this.rowspanCounts[i]--;
                            }
                            else
                            {
                                // Free slot: an empty cell colored white or with offColor.
                                stringBuilder.Append(string.Format("<td style=\"background-color: {0}; border-left: 2px ridge #999; border-top: {1}; height: 30px; padding: 0; vertical-align: top; max-width: 262px;\"></td>", holidayOrOffTimeColor, borderTop));
                            }
                        }

                        stringBuilder.Append("</tr>");
                    }
                }

                stringBuilder.Append("</table>");
                stringBuilder.Append("</body></html>");
                html = stringBuilder.ToString();
            }

            return html;
        }

        /// <summary>
        /// 指定した条件に該当する選択不可枠一覧を作成する。
        /// </summary>
        public string GetPossibleReservationTableHtml(DateTime beginDate, DateTime endDate)
        {
            // The reservation query spans the opening time of beginDate to the closing time of
            // endDate, as in GetReservationTableHtml.
            DateTime beginTime = beginDate.Date;
            beginTime = beginTime.AddHours(this.openingHour).AddMinutes(this.openingMinute);

            DateTime endTime = endDate.Date;
            endTime = endTime.AddHours(this.closingHour).AddMinutes(this.closingMinute);
            string html = "";
            using (BtrData btrData = new BtrData(this.databaseFolder, EngineType.Lite))
            {
                List<RESERVATION> reservations = btrData.GetReservationList(beginTime, endTime);

                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">");
                stringBuilder.Append("<html>\r\n");
                stringBuilder.Append("<head>\r\n");
                stringBuilder.Append("<title></title>\r\n");
                stringBuilder.Append("</head>\r\n");
                stringBuilder.Append("<body style=\"color: #000;\">\r\n");
                stringBuilder.Append("<table cellspacing=\"0\" cellpadding=\"0\" style=\"border: 2px ridge #999; border-collapse: collapse; empty-cells: show;\">");

                List<PATIENT> patients = btrData.GetPatientList();
                List<DOCTOR> doctors = btrData.GetDoctorList();
                List<CATEGORY> chairs = btrData.GetCategoryList(CategoryType.Chair);
                List<CATEGORY> categories = btrData.GetCategoryList(CategoryType.ReservationType);
                for (DateTime date = beginDate; date <= endDate; date = date.AddDays(1))
                {
                    // The time header row reuses beginTime's clock times for every date; only the
                    // times are printed, so its columns line up with each chair row.
                    DateTime tempTime = beginTime;
                    DateTime closingTime = new DateTime(tempTime.Year, tempTime.Month, tempTime.Day, this.closingHour, this.closingMinute, 0);
                    stringBuilder.Append("<tr>");
                    stringBuilder.Append("<td style=\"background-color: #ccc; border-top: 2px ridge #999; border-bottom: 2px ridge #999; padding: 2px; vertical-align: bottom;\">");
                    stringBuilder.Append("<b>");
                    // The date cell shows the year, a line break, then month, day and abbreviated
                    // weekday name in the current culture.
                    stringBuilder.Append(date.ToString("yyyy") + "年<br>");
                    stringBuilder.Append(date.ToString("M月d日(ddd)"));
                    stringBuilder.Append("</b>");
                    stringBuilder.Append("</td>");

                    while (tempTime < closingTime)
                    {
                        // Labels show the hour above the minutes on the hour and only the
                        // two-digit minutes otherwise, so 9:00 shows 9 over 00 and 9:15 shows 15.
                        string text = tempTime.Minute == 0 ? tempTime.Hour.ToString() + "<br>" : "";
                        text += tempTime.Minute.ToString().PadLeft(2, '0');
                        string borderLeft = tempTime.Minute == 0 ? "2px ridge #999" : tempTime.Minute == 30 ? "2px groove #ccc" : "2px groove #fff";
                        stringBuilder.Append(string.Format("<td style=\"background-color: #ccc; border-top: 2px ridge #999; border-bottom: 2px ridge #999; border-left: {0}; padding: 2px; text-align: right; vertical-align: bottom;\">", borderLeft));
                        stringBuilder.Append("<b>");
                        stringBuilder.Append(text);
                        stringBuilder.Append("</b>");
                        stringBuilder.Append("</td>");
                        tempTime = tempTime.AddMinutes(15);
                    }

                    stringBuilder.Append("</tr>");

                    // Each chair gets its own row of slot cells for this date, below the date's
                    // time header.
                    for (int i = 0; i < chairs.Count; i++)
                    {
                        CATEGORY chair = chairs[i];
                        tempTime = new DateTime(date.Year, date.Month, date.Day, this.openingHour, this.openingMinute, 0);
                        closingTime = new DateTime(tempTime.Year, tempTime.Month, tempTime.Day, this.closingHour, this.closingMinute, 0);
                        stringBuilder.Append("<tr>");
                        stringBuilder.Append("<td style=\"background-color: #eee; border: 2px groove #fff; padding: 2px; text-align: right; white-space: nowrap;\">");
                        stringBuilder.Append("<b>");
                        stringBuilder.Append(WebUtility.HtmlEncode(chair.CategoryName));
                        stringBuilder.Append("</b>");
                        stringBuilder.Append("</td>");
                        while (tempTime < closingTime)
                        {
                            string cellColor = "#fff";
                            // A holiday colors the whole row with offColor and skips the
                            // reservation check; otherwise an off time gets offColor, and a
                            // matching reservation then overrides it with impossibleColor.
                            if (this.IsHoliday(date))
                            {
                                cellColor = ColorTranslator.ToHtml(this.offColor);
                            }
                            else
                            {
                                if (this.IsOffTime(tempTime))
                                {
                                    cellColor = ColorTranslator.ToHtml(this.offColor);
                                }

                                if (reservations != null && 0 < reservations.Count)
                                {
                                    // Unlike the other table, a reservation matches every slot it
                                    // overlaps: FromTime at or before the slot and ToTime after
                                    // it, compared as strings. A 10:00 to 10:45 reservation marks
                                    // the 10:00, 10:15 and 10:30 cells, and the comparison needs
                                    // both sides as four zero-padded digits.
                                    IEnumerable<RESERVATION> slotReservations = from r in reservations
                                                                          where r.Date == tempTime.ToString("yyyyMMdd") && r.ChairID == chair.CategoryID && string.Compare(r.FromTime, tempTime.ToString("HHmm")) <= 0 && string.Compare(r.ToTime, tempTime.ToString("HHmm")) > 0
                                                                          select r;
                                    if (slotReservations != null && 0 < slotReservations.Count())
                                    {
                                        foreach (RESERVATION item in slotReservations)
                                        {
                                            // Only No or Yes confirmations count, and only for
                                            // blocked slots or active patients; the first such
                                            // reservation settles the color.
                                            if ((item.Confirmation == (byte)Rise.MiviLia.Database.Reservation.Confirmation.No || item.Confirmation == (byte)Rise.MiviLia.Database.Reservation.Confirmation.Yes)
                                                && (string.IsNullOrEmpty(item.PatientReg) || this.ExistsPatient(patients, item.PatientReg)))
                                            {
                                                cellColor = ColorTranslator.ToHtml(this.impossibleColor);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Cells carry no text; the left border marks hours, half hours and
                            // quarter hours as in the header.
                            string borderLeft = tempTime.Minute == 0 ? "2px ridge #999" : tempTime.Minute == 30 ? "2px groove #ccc" : "2px groove #fff";
                            stringBuilder.Append(string.Format("<td style=\"background-color: {0}; border-top: 2px groove #fff; border-left: {1};\">", cellColor, borderLeft));
                            stringBuilder.Append("</td>");
                            tempTime = tempTime.AddMinutes(15);
                        }

                        stringBuilder.Append("</tr>");
                    }
                }

                stringBuilder.Append("</table>");
                stringBuilder.Append("</body></html>");
                html = stringBuilder.ToString();
            }

            return html;
        }
        #endregion
    }
}
