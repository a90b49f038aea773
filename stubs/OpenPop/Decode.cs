// OpenPop.NET の代替（スタブ）：OpenPop.Mime.Decode 名前空間
// 復号は MimeKit に任せるため中身は無い。using OpenPop.Mime.Decode; が通るよう名前空間だけを用意する。
namespace OpenPop.Mime.Decode
{
    /// <summary>名前空間を用意するための空の型</summary>
    internal static class NamespacePlaceholder
    {
    }
}
