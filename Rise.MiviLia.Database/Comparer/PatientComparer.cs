/*
 * Treats two PATIENT records as equal when their ID strings are equal, ignoring every other field.
 */
using System.Collections.Generic;
using Rise.MiviLia.Database.Table;

namespace Rise.MiviLia.Database.Comparer
{
    /// <summary>
    /// 患者レコードの比較クラスです。IDが同じであれば同じ患者とみなします。
    /// </summary>
    public class PatientComparer : IEqualityComparer<PATIENT>
    {
        public bool Equals(PATIENT x, PATIENT y)
        {
            return x.ID == y.ID;
        }

        public int GetHashCode(PATIENT obj)
        {
            // A null ID hashes to 0, matching Equals, where two null IDs compare equal.
            return obj.ID == null ? 0 : obj.ID.GetHashCode();
        }
    }
}
