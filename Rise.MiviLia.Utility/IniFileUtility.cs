/*
 * Reads and writes INI-style key=value files in Shift_JIS through one lazily created shared
 * instance. Each call reads the whole file again, finds the section with FindSection and then the
 * key with FindKey, both by linear case-insensitive scans. Setters rewrite the whole file. The
 * typed getters at the end wrap GetProfileInt with fixed sections, keys and defaults, so nothing
 * is cached and each call sees the file as it is now.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Rise.MiviLia.Utility
{
    /// <summary>
    /// INIファイル（プロファイルファイル）の読み書きを行うクラス
    /// ※Windowsのプログラムと共用するため、Shift_JISで読み書きする。
    /// </summary>
    public sealed class IniFileUtility
    {
        /// <summary>
        /// Declared volatile so that the double-checked lock below never hands another thread a
        /// reference to a partly constructed instance.
        /// </summary>
        private static volatile IniFileUtility instance = null;
        private static object syncObject = new object();

        /// <summary>唯一のインスタンスを取得します。</summary>
        public static IniFileUtility Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncObject)
                    {
                        if (instance == null)
                        {
                            instance = new IniFileUtility();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>INIファイルの文字コード</summary>
        private readonly Encoding fileEncoding = Encoding.GetEncoding("Shift_JIS");

        private IniFileUtility()
        {
        }

        #region プロファイル読み書き

        /// <summary>文字列を取得する（ファイル・セクション・キーが無い場合は既定値）</summary>
        public string GetProfileString(string section, string key, string defaultValue, string fileName)
        {
            if (!File.Exists(fileName))
            {
                return defaultValue;
            }
            List<string> lines = new List<string>(File.ReadAllLines(fileName, fileEncoding));
            int index = FindKey(lines, section, key);
            if (index < 0)
            {
                return defaultValue;
            }
            // Takes the text after the first '=' and trims it, so `Name = "a=b"` gives `"a=b"`,
            // and the quote removal below turns that into a=b.
            string value = lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
            // 引用符で囲まれている場合は取り除く
            if (2 <= value.Length && value[0] == '"' && value[value.Length - 1] == '"')
            {
                value = value.Substring(1, value.Length - 2);
            }
            return value;
        }

        /// <summary>整数値を取得する（キーが無い場合は既定値、数値でない場合は0）</summary>
        public int GetProfileInt(string section, string key, int defaultValue, string fileName)
        {
            // A null default lets a missing key be told apart from one that is present.
            string value = GetProfileString(section, key, null, fileName);
            if (value == null)
            {
                return defaultValue;
            }
            // 先頭の数字部分のみを数値として扱う
            int length = 0;
            // Keeps only the leading digits, allowing a minus sign in front: "12px" gives 12,
            // "abc" and "-" give 0, and a value too large for int also gives 0.
            while (length < value.Length && (char.IsDigit(value[length]) || (length == 0 && value[0] == '-')))
            {
                length++;
            }
            int result;
            return int.TryParse(value.Substring(0, length), out result) ? result : 0;
        }

        /// <summary>文字列を書き込む（ファイル・セクションが無い場合は作成し、他の行はそのまま残す）</summary>
        public void SetProfileString(string section, string key, string value, string fileName)
        {
            // A missing file starts as an empty list, so the first write creates the file with a
            // single section.
            List<string> lines = File.Exists(fileName) ? new List<string>(File.ReadAllLines(fileName, fileEncoding)) : new List<string>();
            // The value is written as given, without quotes or escaping.
            string line = key + "=" + value;
            int index = FindKey(lines, section, key);
            if (0 <= index)
            {
                // FindKey returns the first match, so when a key appears twice only the first copy
                // is updated.
                lines[index] = line;
            }
            else
            {
                int sectionIndex = FindSection(lines, section);
                if (sectionIndex < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(line);
                }
                else
                {
                    // セクション内の最後の行の次に追加する
                    int insertIndex = sectionIndex + 1;
                    // Inserts after the last non-blank line of the section, so blank separator
                    // lines stay before the next section. For example, in "[A]", "x=1", "", "[B]"
                    // a new key goes in at index 2, ahead of the blank line.
                    for (int i = sectionIndex + 1; i < lines.Count && !IsSection(lines[i]); i++)
                    {
                        if (0 < lines[i].Trim().Length)
                        {
                            insertIndex = i + 1;
                        }
                    }
                    lines.Insert(insertIndex, line);
                }
            }
            // Lines are joined with CRLF and a trailing newline, and the original line endings are
            // not kept.
            File.WriteAllText(fileName, string.Join("\r\n", lines) + "\r\n", fileEncoding);
        }

        /// <summary>整数値を書き込む</summary>
        public void SetProfileInt(string section, string key, int value, string fileName)
        {
            SetProfileString(section, key, value.ToString(), fileName);
        }

        /// <summary>セクション行かどうか</summary>
        private bool IsSection(string line)
        {
            // Any line that starts with '[' ends a section scan, even if it has no closing
            // bracket.
            return line.Trim().StartsWith("[");
        }

        /// <summary>セクション行の位置を返す（大文字・小文字は区別しない、無い場合は-1）</summary>
        private int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                // The name between the brackets is trimmed and compared without case, so "[
                // appoint ]" matches "Appoint". If a section appears twice, the first one wins.
                if (IsSection(line) && line.EndsWith("]")
                    && string.Compare(line.Substring(1, line.Length - 2).Trim(), section, true) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>キー行の位置を返す（大文字・小文字は区別しない、無い場合は-1）</summary>
        private int FindKey(List<string> lines, string section, string key)
        {
            int sectionIndex = FindSection(lines, section);
            if (sectionIndex < 0)
            {
                return -1;
            }
            for (int i = sectionIndex + 1; i < lines.Count && !IsSection(lines[i]); i++)
            {
                int equal = lines[i].IndexOf('=');
                // The test 0 < equal skips lines that start with '=', and lines beginning with ';'
                // are treated as comments.
                if (0 < equal && !lines[i].TrimStart().StartsWith(";")
                    && string.Compare(lines[i].Substring(0, equal).Trim(), key, true) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region GlobalSetting.ini（予約簿の設定）

        /// <summary>予約簿の表示開始時刻（時）</summary>
        public uint GetAppointTimeFromH(string fileName)
        {
            // The cast to uint is unchecked, so a stored -1 becomes 4294967295.
            return (uint)GetProfileInt("Appoint", "FromH", 9, fileName);
        }

        /// <summary>予約簿の表示開始時刻（分）</summary>
        public uint GetAppointTimeFromM(string fileName)
        {
            return (uint)GetProfileInt("Appoint", "FromM", 0, fileName);
        }

        /// <summary>予約簿の表示終了時刻（時）</summary>
        public uint GetAppointTimeToH(string fileName)
        {
            return (uint)GetProfileInt("Appoint", "ToH", 19, fileName);
        }

        /// <summary>予約簿の表示終了時刻（分）</summary>
        public uint GetAppointTimeToM(string fileName)
        {
            return (uint)GetProfileInt("Appoint", "ToM", 0, fileName);
        }

        /// <summary>午前の診療開始時刻（Hmm形式、day：0=日曜日）</summary>
        public ushort GetAmFrom(string fileName, int day)
        {
            // The key is the name plus the day number, so day 1 reads "AmFrom1". The ushort cast
            // keeps only the low 16 bits.
            return (ushort)GetProfileInt("ConsultationTime", "AmFrom" + day, 0, fileName);
        }

        /// <summary>午前の診療終了時刻（Hmm形式、day：0=日曜日）</summary>
        public ushort GetAmTo(string fileName, int day)
        {
            return (ushort)GetProfileInt("ConsultationTime", "AmTo" + day, 0, fileName);
        }

        /// <summary>午後の診療開始時刻（Hmm形式、day：0=日曜日）</summary>
        public ushort GetPmFrom(string fileName, int day)
        {
            return (ushort)GetProfileInt("ConsultationTime", "PmFrom" + day, 0, fileName);
        }

        /// <summary>午後の診療終了時刻（Hmm形式、day：0=日曜日）</summary>
        public ushort GetPmTo(string fileName, int day)
        {
            return (ushort)GetProfileInt("ConsultationTime", "PmTo" + day, 0, fileName);
        }

        /// <summary>診療時間外の色（COLORREF）</summary>
        public uint GetTrioColorOff(string fileName)
        {
            // The file must hold colour values in decimal: because GetProfileInt reads only
            // leading digits, "0xC0C0C0" in the file yields 0.
            return (uint)GetProfileInt("TrioColor", "Off", 0xC0C0C0, fileName);
        }

        /// <summary>予約不可の色（COLORREF）</summary>
        public uint GetTrioColorDrConveni(string fileName)
        {
            return (uint)GetProfileInt("TrioColor", "DrConveni", 0x8080FF, fileName);
        }

        #endregion
    }
}
