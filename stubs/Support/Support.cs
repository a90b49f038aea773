// 保守契約ライセンスチェックの代替（スタブ）
// 本来の保守契約キーの方式はメーカー独自のもので再現できないため、このスタブは常に拒否する。
// どのキー・設定・日付・ファイルでも通過することはない。
namespace Rise.MiviLia.Utility
{
    /// <summary>
    /// 保守契約の確認（代替：常に契約なし）
    /// </summary>
    public static class Support
    {
        /// <summary>保守契約が有効かどうか（常にfalse）</summary>
        public static bool IsSupported(string databaseFolder)
        {
            return false;
        }

        /// <summary>ライセンスキーを登録する（常に失敗：false）</summary>
        public static bool SaveLicenseKey(string databaseFolder, string body)
        {
            return false;
        }
    }
}
