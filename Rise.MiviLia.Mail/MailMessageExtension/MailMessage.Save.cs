/*
 * Adds a Save extension that writes a MailMessage to a file in the format SmtpClient would send.
 * Where the framework's internal MailWriter type exists, it is built by reflection over a file
 * stream. MailMessage's non-public Send is then invoked on it, with the argument count chosen from
 * the .NET Framework 4 version in the registry. Otherwise the message is delivered to a temporary
 * pickup folder, and the one file produced there is moved to the target name.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using Microsoft.Win32;

namespace MailMessageExtension
{
    public static class MailMessageExt
    {
        public static void Save(this MailMessage message, string fileName)
        {
            Assembly assembly = typeof(SmtpClient).Assembly;
            Type mailWriterType = assembly.GetType("System.Net.Mail.MailWriter");
            // MailWriterの無い環境(Mono)では、SmtpClientのピックアップフォルダーへの配信で保存する
            if (mailWriterType == null)
            {
                // A random subfolder of the temp path starts empty, so the single file the send
                // creates is the one at index 0.
                string pickupFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(pickupFolder);
                using (SmtpClient client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = pickupFolder })
                {
                    client.Send(message);
                }
                // File.Move fails if the target exists, so any old file is removed first;
                // File.Delete does nothing when the file is absent.
                File.Delete(fileName);
                File.Move(Directory.GetFiles(pickupFolder)[0], fileName);
                Directory.Delete(pickupFolder);
                return;
            }
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
            {
                // レジストリからフレームワークのバージョンを取得
                string version;
                RegistryKey fullKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full");
                RegistryKey clientKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Client");
                if (fullKey != null)
                    version = (string)fullKey.GetValue("Version");
                else if (clientKey != null)
                    version = (string)clientKey.GetValue("Version");
                else
                    throw new Exception(".NET Framework 4がインストールされていません。");
                if (fullKey != null) fullKey.Close();
                if (clientKey != null) clientKey.Close();

                // バージョン4.0ならSendの引数は2つ
                // バージョン4.5以上ならSendの引数は3つ
                ConstructorInfo mailWriterConstructor =
                    mailWriterType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                        new Type[]
                        {
                            typeof (Stream)
                        }, null);
                object mailWriter = mailWriterConstructor.Invoke(new object[]
                {
                    fileStream
                });
                MethodInfo sendMethod = typeof (MailMessage).GetMethod("Send", BindingFlags.Instance | BindingFlags.NonPublic);
                // A version string starting with "4.0" selects the two-argument Send; any other
                // version passes a third true argument.
                if (version.Substring(0, 3) == "4.0")
                {
                    sendMethod.Invoke(message, BindingFlags.Instance | BindingFlags.NonPublic, null,
                        new object[]
                        {
                            mailWriter,
                            true
                        }, null);
                }
                else
                {
                    sendMethod.Invoke(message, BindingFlags.Instance | BindingFlags.NonPublic, null,
                        new object[]
                        {
                            mailWriter,
                            true,
                            true
                        }, null);
                }
                // The writer's non-public Close finishes its output before the using block
                // disposes the FileStream.
                MethodInfo closeMethod = mailWriter.GetType()
                    .GetMethod("Close", BindingFlags.Instance | BindingFlags.NonPublic);
                closeMethod.Invoke(mailWriter, BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new object[]
                    {
                    }, null);
            }
        }
    }
}
