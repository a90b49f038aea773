/*
 * Reads attribute values as string, bool or ushort and returns the caller's default when the
 * attribute is missing or cannot be converted. The typed readers get the text through the string
 * reader with a null default, so a missing attribute reaches their parsers as null.
 */
using System.Xml.Linq;

namespace Rise.MiviLia.Utility
{
    /// <summary>
    /// XML要素の属性値を取得するクラス（属性が無い・読めない場合は既定値）
    /// </summary>
    public static class XmlUtility
    {
        /// <summary>文字列の属性値を取得する</summary>
        public static string GetAttributeString(XElement element, string name, string defaultValue)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute != null ? attribute.Value : defaultValue;
        }

        /// <summary>真偽値（"1"/"0"）の属性値を取得する</summary>
        public static bool GetAttributeBool(XElement element, string name, bool defaultValue)
        {
            string value = GetAttributeString(element, name, null);
            bool result;
            if (value == "1" || value == "0")
            {
                return value == "1";
            }
            // bool.TryParse also accepts "true" or "False" in any case; null, "2" or "yes" give
            // the default.
            return bool.TryParse(value, out result) ? result : defaultValue;
        }

        /// <summary>数値（0～65535）の属性値を取得する</summary>
        public static ushort GetAttributeUShort(XElement element, string name, ushort defaultValue)
        {
            ushort result;
            return ushort.TryParse(GetAttributeString(element, name, null), out result) ? result : defaultValue;
        }
    }
}
