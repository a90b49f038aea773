/*
 * xUnit tests for the utility helpers. The INI-profile tests read and write through the shared
 * IniFileUtility.Instance against a temp file unique to each test, and Dispose deletes that file
 * afterwards. The other tests check the cipher round trip, typed XML attribute reads and date/time
 * display formatting.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Rise.MiviLia.Utility;
using Xunit;

namespace MailSuite.Tests
{
    public class UtilityTests : IDisposable
    {
        /// <summary>
        /// Fixtures are written, and the written file is compared, as Shift_JIS bytes, so these
        /// tests check the encoding the INI code reads and writes.
        /// </summary>
        private static readonly Encoding ShiftJis = Encoding.GetEncoding("Shift_JIS");
        /// <summary>
        /// xUnit creates a new class instance per test, so each test gets its own random path and
        /// tests do not share files.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "ini-" + Guid.NewGuid().ToString("N") + ".ini");

        public void Dispose()
        {
            // File.Delete does not throw when the file is missing, so tests that never create it
            // still dispose cleanly.
            File.Delete(file);
        }

        [Fact]
        public void プロファイルはShift_JISで読みセクションとキーの大文字小文字を区別せず無い場合は既定値()
        {
            File.WriteAllText(file, "; コメント\r\n[EMail]\r\nSender=\"山田医院\"\r\nPort=25x\r\nName=abc\r\n\r\n[Other]\r\nKey=1\r\n", ShiftJis);
            IniFileUtility ini = IniFileUtility.Instance;
            Assert.Equal("山田医院", ini.GetProfileString("EMAIL", "sender", "既定", file));
            // Key exists only under [Other], so lookup is scoped to the named section.
            Assert.Equal("既定", ini.GetProfileString("EMail", "Key", "既定", file));
            Assert.Equal("既定", ini.GetProfileString("None", "Sender", "既定", file));
            Assert.Equal("既定", ini.GetProfileString("EMail", "Sender", "既定", file + ".none"));
            // "25x" yields its leading digits, 25; non-numeric "abc" yields 0 rather than the
            // default, and only a missing key gives 7.
            Assert.Equal(25, ini.GetProfileInt("EMail", "Port", 7, file));
            Assert.Equal(0, ini.GetProfileInt("EMail", "Name", 7, file));
            Assert.Equal(7, ini.GetProfileInt("EMail", "None", 7, file));
        }

        [Fact]
        public void プロファイルの書き込みは他の行を残しキーをセクション内に_セクションを末尾に加えShift_JISで書く()
        {
            File.WriteAllText(file, "[A]\r\nX=1\r\n\r\n[B]\r\nY=2\r\n", ShiftJis);
            IniFileUtility.Instance.SetProfileString("a", "X", "山田", file);
            IniFileUtility.Instance.SetProfileString("A", "Z", "3", file);
            IniFileUtility.Instance.SetProfileInt("C", "W", 4, file);
            // X is replaced in place, Z is inserted after A's last key before the blank line, and
            // the new section C is appended at the end.
            Assert.Equal(ShiftJis.GetBytes("[A]\r\nX=山田\r\nZ=3\r\n\r\n[B]\r\nY=2\r\n[C]\r\nW=4\r\n"), File.ReadAllBytes(file));
        }

        [Fact]
        public void 暗号化した文字列は復号で元に戻る()
        {
            string secret = Cipher.Encrypt("パスワード123");
            Assert.NotEqual("パスワード123", secret);
            Assert.Equal("パスワード123", Cipher.Decrypt(secret));
            Assert.Equal("", Cipher.Decrypt(Cipher.Encrypt("")));
            // Null passes through both directions instead of throwing.
            Assert.Null(Cipher.Encrypt(null));
            Assert.Null(Cipher.Decrypt(null));
        }

        [Fact]
        public void XML属性は1と0を真偽値とし無い_読めない場合は既定値()
        {
            XElement element = XElement.Parse("<Config on=\"1\" off=\"0\" text=\"x\" port=\"465\" big=\"70000\" />");
            Assert.True(XmlUtility.GetAttributeBool(element, "on", false));
            Assert.False(XmlUtility.GetAttributeBool(element, "off", true));
            Assert.True(XmlUtility.GetAttributeBool(element, "none", true));
            Assert.Equal(465, XmlUtility.GetAttributeUShort(element, "port", 25));
            // 70000 exceeds the ushort maximum of 65535, so the default 25 is returned.
            Assert.Equal(25, XmlUtility.GetAttributeUShort(element, "big", 25));
            Assert.Equal("x", XmlUtility.GetAttributeString(element, "text", "既定"));
            Assert.Equal("既定", XmlUtility.GetAttributeString(element, "none", "既定"));
        }

        [Fact]
        public void 日付と時刻の文字列を表示形式にし変換できない場合はそのまま()
        {
            Assert.Equal("2026/12/28", DateTimeUtility.GetDateString("20261228", DateTimeUtility.DateFormatType.Slash));
            // Input that cannot be parsed is returned unchanged.
            Assert.Equal("2026", DateTimeUtility.GetDateString("2026", DateTimeUtility.DateFormatType.Slash));
            Assert.Equal("09:30", DateTimeUtility.GetTimeString("0930"));
            Assert.Equal("", DateTimeUtility.GetTimeString(""));
        }
    }
}
