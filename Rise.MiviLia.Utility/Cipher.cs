/*
 * Encrypts strings with AES and returns Base64 text whose first block is the random IV, followed
 * by the ciphertext; Decrypt splits that same layout back apart. Both methods get their key from
 * CreateAes, which derives it from the fixed passphrase and salt with PBKDF2, so the key is the
 * same on every call. Only the IV changes between encryptions.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Rise.MiviLia.Utility
{
    /// <summary>
    /// パスワード等の暗号化・復号を行うクラス（AES、BASE64文字列で保存する）
    /// </summary>
    public static class Cipher
    {
        /// <summary>鍵生成用の文字列</summary>
        private const string PASSPHRASE = "Rise.MiviLia.Mail";

        /// <summary>鍵生成用のソルト</summary>
        private static readonly byte[] SALT = Encoding.ASCII.GetBytes("MailConfig");

        /// <summary>暗号化オブジェクトを作成する</summary>
        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(PASSPHRASE, SALT, 1000))
            {
                // Aes.Create defaults to a 256-bit key, so this takes 32 derived bytes; the IV
                // stays the random one Aes.Create generated.
                aes.Key = deriveBytes.GetBytes(aes.KeySize / 8);
            }
            return aes;
        }

        /// <summary>文字列を暗号化する（nullの場合はnull）</summary>
        public static string Encrypt(string text)
        {
            if (text == null)
            {
                return null;
            }
            using (Aes aes = CreateAes())
            using (MemoryStream stream = new MemoryStream())
            {
                // 先頭に初期化ベクタを置く
                stream.Write(aes.IV, 0, aes.IV.Length);
                // The inner using must close before ToArray, because disposing the CryptoStream
                // writes the final padded block. ToArray still works on the MemoryStream it
                // closes.
                using (CryptoStream cryptoStream = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    cryptoStream.Write(bytes, 0, bytes.Length);
                }
                // Empty input still yields a 16-byte IV plus one 16-byte padding block, which is
                // 32 bytes or 44 Base64 characters.
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>暗号化された文字列を復号する（nullの場合はnull、空文字の場合は空文字）</summary>
        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            // Throws FormatException on non-Base64 input. Input shorter than one block makes the
            // Array.Copy below throw.
            byte[] bytes = Convert.FromBase64String(text);
            using (Aes aes = CreateAes())
            {
                // AES has a 128-bit block, so this reads the 16-byte IV that Encrypt wrote first.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(bytes, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    // Decrypts everything after the IV; TransformFinalBlock also removes the
                    // padding Encrypt added.
                    byte[] plain = decryptor.TransformFinalBlock(bytes, iv.Length, bytes.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
