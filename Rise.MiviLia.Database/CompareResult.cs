namespace Rise.MiviLia.Database
{
    /// <summary>
    /// 検索一致結果の判定です。
    /// </summary>
    public enum CompareResult
    {
        /// <summary>
        /// 一致(結果に追加して継続)
        /// </summary>
        Through,
        /// <summary>
        /// 不一致(結果に追加せず継続)
        /// </summary>
        Continue,
        /// <summary>
        /// 検索終了
        /// </summary>
        Break,
    }
}
