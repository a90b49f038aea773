/*
 * Maps each database file number to its file name inside the database folder. No holds the numbers
 * and BtrFiles the names, with one entry per No member. A member added to No without a BtrFiles
 * entry makes the dictionary indexer throw KeyNotFoundException for that key.
 */
using System;
using System.Collections.Generic;

namespace Rise.MiviLia.Database
{
    /// <summary>
    /// データベースファイルの仕様を定義するクラスです。
    /// </summary>
    public static class DbSpec
    {
        /// <summary>
        /// データベースファイル番号(ポジションブロックの番号)
        /// </summary>
        public enum No
        {
            /// <summary>
            /// Members take implicit values 0 to 16 in declaration order, so inserting or
            /// reordering members changes the numbers of every member after it.
            /// </summary>
            SentAndReceived,
            IMGTYPE,
            PATIENT,
            PATIENT2,
            PHOTO,
            PHOTO2,
            SLIDESHOW,
            WCPHOTOEX,
            WCPHOTOEXIMG,
            WCPHOTOEXTEXT,
            OWNER,
            CONDITION,
            DOCTOR,
            RESERVATION,
            CATEGORY,
            MATERIAL,
            INDEXCONTROL,
        }

        /// <summary>
        /// データベースフォルダ内のファイル名
        /// </summary>
        public static readonly Dictionary<No, String> BtrFiles = new Dictionary<No, String> {
        { No.SentAndReceived, "SENTANDRECEIVED.DAT" },
        { No.IMGTYPE, "IMGTYPE.DAT" },
        { No.PATIENT, "PATIENT.DAT" },
        { No.PATIENT2, "PATIENT2.DAT" },
        { No.PHOTO, "PHOTO.DAT" },
        { No.PHOTO2, "PHOTO2.DAT" },
        { No.SLIDESHOW, "SLIDESHOW.DAT" },
        { No.WCPHOTOEX, "WCPHOTOEX.DAT" },
        { No.WCPHOTOEXIMG, "WCPHOTOEXIMG.DAT" },
        { No.WCPHOTOEXTEXT, "WCPHOTOEXTEXT.DAT" },
        { No.OWNER, "OWNER.DAT" },
        { No.CONDITION, "CONDITION.DAT" },
        { No.DOCTOR, "DOCTOR.DAT" },
        { No.RESERVATION, "RESERVATION.DAT" },
        { No.CATEGORY, "CATEGORY.DAT" },
        { No.MATERIAL, "MATERIAL.DAT" },
        { No.INDEXCONTROL, "INDEXCONTROL.DAT" },
        };
    }
}
