namespace Rise.MiviLia.Database
{
    /// <summary>
    /// データベース接続クラスのインターフェースです。
    /// </summary>
    public interface IMiviLiaData
    {
    }
}
