// OpenPop.NET の代替（スタブ）：OpenPop.Pop3.Exceptions.PopServerNotFoundException
// POP3 の通信は MailKit に任せ、接続できなかったときに Pop3Client.Connect がこの例外を投げる。
using System;

namespace OpenPop.Pop3.Exceptions
{
    /// <summary>
    /// POP3サーバーに接続できなかったときの例外
    /// </summary>
    public class PopServerNotFoundException : Exception
    {
        public PopServerNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
