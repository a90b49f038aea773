namespace Rise.MiviLia.Database
{
    /// <summary>
    /// 予約情報の定数を定義するクラスです。
    /// </summary>
    public static class Reservation
    {
        /// <summary>
        /// 予約確認の状態です。RESERVATION.Confirmationにbyteで格納します。
        /// </summary>
        public enum Confirmation
        {
            /// <summary>
            /// 未確認
            /// </summary>
            No = 0,
            /// <summary>
            /// 確認済み
            /// </summary>
            Yes = 1,
        }
    }
}
