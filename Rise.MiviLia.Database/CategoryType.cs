namespace Rise.MiviLia.Database
{
    /// <summary>
    /// 分類区分です。ToString("D")の値が分類テーブルのFIDです。
    /// </summary>
    public enum CategoryType
    {
        /// <summary>
        /// チェア
        /// </summary>
        Chair = 0,
        /// <summary>
        /// 予約種別
        /// </summary>
        ReservationType = 1,
    }
}
