/*
 * Lists three engine kinds; Reservation opens BtrData with Lite.
 */
namespace Rise.MiviLia.Database
{
    /// <summary>
    /// データベースエンジンの種類です。
    /// </summary>
    public enum EngineType
    {
        Lite,
        SQLite,
        WBTRV32,
    }
}
