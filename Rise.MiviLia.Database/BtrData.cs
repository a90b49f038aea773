/*
 * Reads records from a set of Btrieve-style database files through a DbCall instance, and inserts
 * reservations that get a per-day serial number. Most list reads go through GetDataList, which
 * places the cursor at the first record at or after a key and walks forward in key order. A
 * DataComparer supplied by each caller decides, record by record, whether to keep it, skip it or
 * stop. Single-record lookups by primary key use one equal-key get instead of a scan. Each access
 * first calls OpenDB, which opens a file once and records it in openedDbNo so later calls reuse
 * it; Dispose closes every listed file before disposing dbCall.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.VisualBasic;
using Rise.MiviLia.Database.Comparer;
using Rise.MiviLia.Database.Table;
using Rise.MiviLia.Log;

namespace Rise.MiviLia.Database {
	/// <summary>
	/// データベース接続クラス
	/// </summary>
	public class BtrData : IMiviLiaData, IDisposable {

		/// <summary>
		/// 検索一致結果判定デリゲート
		/// </summary>
		public delegate CompareResult DataComparer<DataType, KeyType>(DataType data, KeyType key);
 
		#region メンバ変数

		/// <summary>
		/// Btrieve接続クラスのインスタンス
		/// </summary>
		private DbCall dbCall;

		/// <summary>
		/// オープン中のデータベース番号リスト
		/// </summary>
		private List<DbSpec.No> openedDbNo;

		#endregion

		#region コンストラクタ・デストラクタ

		/// <summary>
		/// デフォルトコンストラクト
		/// </summary>
		private BtrData() { }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="databaseFolder">データベースファイル格納フォルダ</param>
		/// <param name="engine">データベースエンジンタイプ</param>
		public BtrData(string databaseFolder, EngineType engine) {
			// Only this constructor creates dbCall, and the parameterless one is private, so every
			// instance has a connection object before any method runs.
			dbCall = new DbCall(databaseFolder, engine);
		}

		/// <summary>
		/// IDisposable
		/// </summary>
		public void Dispose() {
			// オープン中のデータベースをクローズする
			this.CloseOpenedDB();
			// Files are closed before dbCall is disposed because each close goes through dbCall.
			dbCall.Dispose();
		}

		#endregion

		#region 共通操作系

		/// <summary>
		/// 検索条件で指定されたレコードリストを取得する
		/// </summary>
		/// <typeparam name="DataType">データ型</typeparam>
		/// <typeparam name="KeyType">検索キー型</typeparam>
		/// <param name="dbNo">検索対象のDBファイル番号</param>
		/// <param name="keyNo">検索キー番号</param>
		/// <param name="key">検索キー</param>
		/// <param name="comparer">検索一致結果判定メソッド</param>
		/// <param name="ct">CancellationTokenオブジェクト 指定があった場合、CancellationTokenSource().Cancel()の発行で処理中断される</param>
		/// <returns>検索結果レコードリスト</returns>
		public List<DataType> GetDataList<DataType, KeyType>
			(DbSpec.No dbNo, Btrieve.DbKey keyNo, KeyType key, DataComparer<DataType, KeyType> comparer, CancellationToken? ct = null) {

			// Stays null until the first kept record, so a search that keeps nothing, or one
			// cancelled before the first read, returns null rather than an empty list.
			List<DataType> resultList = null;
			try {
				// ユーザー中断が指示されているかチェック
				if (ct.HasValue && ct.Value.IsCancellationRequested) {
					// A cancellation requested before opening returns null without touching the
					// file.
					return null;
				}
				// データベースをオープンする
				string errorMessage;
				// OpenDB reuses a file that is already open; on failure it logs and returns false,
				// and its message becomes this exception's message.
				if (!OpenDB(dbNo, Btrieve.OpenOperationCode.ReadOnly, out errorMessage)) {
					throw new Exception(errorMessage);
				}
				// ユーザー中断が指示されているかチェック
				if (ct.HasValue && ct.Value.IsCancellationRequested) {
					// Cancellation is checked again after the open, so a cancel that arrives
					// during opening reads no record.
					return null;
				}
				// 検索キー以降の先頭からデータを取得する
				object dataObj = new object();
				// The greater-or-equal get places the cursor on the first record whose keyNo key
				// is not below key, and fills dataObj with that record as DataType.
				int status = dbCall.GetData(dbNo, (int) Btrieve.Operation.BO_GET_GE, ref dataObj, typeof (DataType), key, (int) keyNo);
				// 全てのレコードを処理するまで実行する
				while (status == Btrieve.ErrorCode.SUCCESS) {
					// ユーザー中断が指示されているかチェック
					if (ct.HasValue && ct.Value.IsCancellationRequested) {
						// Cancellation during the scan stops early but still returns the records
						// gathered so far, unlike the two earlier checks.
						break;
					}
					// dataObj is refilled by each GetData call, so this cast reads the record just
					// fetched.
					var data = (DataType) dataObj;
					// 一致迄のレコードを継続するか判定する
					var compareResult = (comparer != null) ? comparer(data, key) : CompareResult.Through;

					// 検索終了の場合は終了する
					if (CompareResult.Break == compareResult) {
						// Break ends the scan at once; comparers return it at the first record
						// past the matching range, so the rest of the file is never read.
						break;
					}
					// 検索結果と一致している場合は結果に追加する
					if (CompareResult.Through == compareResult) {
						if (resultList == null) {
							resultList = new List<DataType>();
						}
						// Any result other than Break or Through, such as Continue, leaves the
						// record out but keeps scanning; with no comparer every record from the
						// start position on is kept.
						resultList.Add(data);
					}
					// 次のデータを取得する
					status = dbCall.GetData(dbNo, (int) Btrieve.Command.GetNext, ref dataObj, typeof (DataType), key, (int) keyNo);
				}
			} catch (Exception ex) {
				// Every failure, including the one raised after a failed OpenDB, is rethrown as a
				// new plain Exception with only the message, so callers see neither the original
				// type nor an inner exception.
				throw new Exception(ex.Message);
			}
			// A non-success status from GetData, such as running past the last record, ends the
			// loop normally with whatever was collected.
			return resultList;
		}

		#endregion

		#region IMGTYPEData

		/// <summary>
		/// イメージタイプテーブルを全件取得する
		/// </summary>
		/// <returns>イメージタイプリスト</returns>
		public List<IMGTYPE> GetImgTypeList() {
			// No comparer is passed, so every IMGTYPE record from the KEY02 start position is
			// returned, in KEY02 order.
			var key = new IMGTYPE_KEY2();
			return this.GetDataList<IMGTYPE, IMGTYPE_KEY2>(DbSpec.No.IMGTYPE, Btrieve.DbKey.KEY02, key, null);
		}

		#endregion

		#region PATIENTData

		/// <summary>
		/// 患者テーブルを主キーで検索して患者レコードオブジェクトを取得する
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <returns>該当患者データがあればレコード データがなければnull</returns>
		public PATIENT? GetPatient(string patientId) {
			// Returns null both when no record has exactly this ID and when the get returns any
			// other non-success status; only a failed open or an exception from GetData raises an
			// error.
			PATIENT? recordObj = null;
			PATIENT_KEY1 key = new PATIENT_KEY1();
			key.ID = patientId;
			try {
				// データベースをオープンする
				string errorMessage;
				if (!OpenDB(DbSpec.No.PATIENT, Btrieve.OpenOperationCode.ReadOnly, out errorMessage)) {
					throw new Exception(errorMessage);
				}
				// 主キーでデータを取得する
				object dataObj = new object();
				// Key number 0 with the equal-key get looks up a single record whose first key
				// equals key.ID; no scan follows.
				int statusCode = dbCall.GetData(DbSpec.No.PATIENT, (int) Btrieve.Command.GetEqual, ref dataObj, typeof (PATIENT), key, 0);
				// データが無い場合NULL
				if (statusCode == Btrieve.ErrorCode.SUCCESS) {
					recordObj = (PATIENT) dataObj;
				}
			} catch (Exception ex) {
				throw new Exception(ex.Message);
			}
			return recordObj;
		}

		/// <summary>
		/// 患者テーブルを全件取得しデータリストを返す
		/// ※削除フラグ伏せられたデータは取得しない
		/// </summary>
		/// <returns>患者レコードオブジェクトリスト</returns>
		public List<PATIENT> GetPatientList() {

			// イテレータ
			var p = new DataComparer<PATIENT, PATIENT_KEY1>(
				(P, K) => 1 == P.IsDeleted ? CompareResult.Continue : CompareResult.Through);

			// リストから取得する
			var resultList = GetDataList<PATIENT, PATIENT_KEY1>(DbSpec.No.PATIENT, Btrieve.DbKey.KEY01, new PATIENT_KEY1{},p);

			// The comparer returns Continue for deleted rows and Through for all others and never
			// Break, so the scan covers the whole PATIENT file in KEY01 order; the result is null
			// if the file is empty or every patient is deleted.
			return resultList;
		}

		/// <summary>
		/// 患者ID、患者名(完全、部分一致)、性別を指定して患者リストを取得する
		/// </summary>
		/// <param name="showId">患者ID</param>
		/// <param name="patientName">患者名</param>
		/// <param name="patientSex">性別</param>
		/// <returns>患者リスト</returns>
		public List<PATIENT> GetPatientList(string showId, string patientName, string patientSex) {
			// Each criterion runs its own index scan, the hits are merged, and the later steps
			// only narrow the merged list; when neither showId nor patientName is given nothing is
			// searched and the result is null whatever patientSex holds.
			List<PATIENT> resultList = null;

			// 患者IDが指定されている場合
			List<PATIENT> showIdHitList = null;
			if (!string.IsNullOrEmpty(showId)) {
				// Key4で一致する検索結果を取得する
				var key4 = new PATIENT_KEY4 {ShowID = showId};
				// Key4 hits are the non-deleted patients whose ShowID equals showId exactly.
				showIdHitList = GetPatientListByKey4(key4);
			}

			// 患者名が指定されている場合
			List<PATIENT> nameHitList = null;
			List<PATIENT> kanaHitList = null;
			List<PATIENT> kanaHitList2 = null;
			if (!string.IsNullOrEmpty(patientName)) {
				// Key2で一致する検索結果を取得する
				var key2 = new PATIENT_KEY2 {Name = patientName};
				// Key2 hits are the non-deleted patients whose Name starts with patientName.
				nameHitList = GetPatientListByKey2(key2);

				// Key3で一致する検索結果を取得する
				var key31 = new PATIENT_KEY3 {Namekana = patientName};
				// The same text is also matched as a prefix of Namekana, so one input can find a
				// patient by either name field.
				kanaHitList = GetPatientListByKey3(key31);

				// 半角で検索する(全角と異なる場合のみ)
				string hankaku = Strings.StrConv(patientName, VbStrConv.Narrow, 0);
				if (string.Compare(patientName, hankaku) != 0) {
					var key32 = new PATIENT_KEY3 {Namekana = hankaku};
					kanaHitList2 = GetPatientListByKey3(key32);
				}
			}

			// 検索結果を結合する
			var predataList = new List<PATIENT>();
			// Hits from every search are appended in turn, so one patient can appear several times
			// in predataList.
			if (showIdHitList != null && 0 < showIdHitList.Count) {
				foreach (var patient in showIdHitList) {
					predataList.Add(patient);
				}
			}
			if (nameHitList != null && 0 < nameHitList.Count) {
				foreach (var patient in nameHitList) {
					predataList.Add(patient);
				}
			}
			if (kanaHitList != null && 0 < kanaHitList.Count) {
				foreach (var patient in kanaHitList) {
					predataList.Add(patient);
				}
			}
			if (kanaHitList2 != null && 0 < kanaHitList2.Count) {
				foreach (var patient in kanaHitList2) {
					predataList.Add(patient);
				}
			}

			if (0 < predataList.Count) {
				// Sorting by ShowID fixes the output order; Distinct then keeps the first
				// occurrence of each patient, using the equality that PatientComparer defines.
				var orderedList = predataList.OrderBy(p => p.ShowID);
				var distinctList = orderedList.Distinct(new PatientComparer());
				resultList = distinctList.ToList();
			}

			// 患者名・患者IDの条件が指定されている場合は、両方の条件で絞り込む
			if (!string.IsNullOrEmpty(showId) && !string.IsNullOrEmpty(patientName)
				&& resultList != null && 0 < resultList.Count) {
				// With both ID and name given, the merged list is a union of the searches, and
				// this step narrows it to an intersection. A patient must have exactly this ShowID
				// and a Name, Namekana or half-width Namekana that starts with patientName. For
				// example, a ShowID hit whose names do not match is dropped here.
				string hankaku = Strings.StrConv(patientName, VbStrConv.Narrow, 0);
				// 検索結果と一致しているレコードを返す
				var resultQuery = resultList.Where(p => p.ShowID == showId
					&& (p.Name.StartsWith(patientName) || p.Namekana.StartsWith(patientName) || p.Namekana.StartsWith(hankaku)));
				if (resultQuery != null && 0 < resultQuery.Count()) {
					resultList = resultQuery.ToList();
				} else {
					// An empty intersection becomes null, which keeps the method's rule that no
					// match means null.
					resultList.Clear();
					resultList = null;
				}
			}

			// 性別の条件が指定されている場合は、完全一致で絞り込む
			if (patientSex == "0" || patientSex == "1") {
				if (resultList != null && 0 < resultList.Count) {
					// 検索結果と一致しているレコードを返す
					var resultQuery = resultList.Where(p => p.Sex == patientSex);
					if (resultQuery != null && 0 < resultQuery.Count()) {
						resultList = resultQuery.ToList();
					} else {
						resultList.Clear();
						resultList = null;
					}
				}
			}

			return resultList;
		}

		/// <summary>
		/// 患者テーブルのKey2(患者名)を指定して患者データリストを取得する
		/// </summary>
		/// <param name="patientName">患者名</param>
		/// <returns>患者リスト</returns>
		public List<PATIENT> GetPatientListByName(string patientName) {
			// A null or empty patientName returns null without searching.
			List<PATIENT> patients = null;
			if (!string.IsNullOrEmpty(patientName)) {
				// Key2で一致する検索結果を取得する
				var key2 = new PATIENT_KEY2 {Name = patientName};
				patients = GetPatientListByKey2(key2);
			}
			return patients;
		}

		/// <summary>
		/// 患者テーブルのKey3(患者名かな)を指定して患者データリストを取得する
		/// </summary>
		/// <param name="patientName">患者名かな</param>
		/// <returns>患者リスト</returns>
		public List<PATIENT> GetPatientListByKana(string patientName) {
			// Runs the same full-width and half-width kana scans as the combined patient search,
			// then merges, sorts by ShowID and removes duplicates; returns null for an empty name
			// or when neither scan finds anything.
			List<PATIENT> patients = null;
			List<PATIENT> patients1 = null;
			List<PATIENT> patients2 = null;
			if (!string.IsNullOrEmpty(patientName)) {
				// Key3(全角)で一致する検索結果を取得する
				var key31 = new PATIENT_KEY3 {Namekana = patientName};
				patients1 = GetPatientListByKey3(key31);
				// Key3(半角)で一致する検索結果を取得する
				string hankaku = Strings.StrConv(patientName, VbStrConv.Narrow, 0);
				if (string.Compare(patientName, hankaku) != 0) {
					var key32 = new PATIENT_KEY3 {Namekana = hankaku};
					patients2 = GetPatientListByKey3(key32);
				}
			}

			var patientList = new List<PATIENT>();
			if (patients1 != null && 0 < patients1.Count) {
				foreach (var patient in patients1) {
					patientList.Add(patient);
				}
			}
			if (patients2 != null && 0 < patients2.Count) {
				foreach (var patient in patients2) {
					patientList.Add(patient);
				}
			}

			if (0 < patientList.Count) {
				var orderedList = patientList.OrderBy(p => p.ShowID);
				var distinctList = orderedList.Distinct(new PatientComparer());
				patients = distinctList.ToList();
			}

			return patients;
		}

		#endregion

		#region PATIENT2Data

		/// <summary>
		/// 患者2テーブルを主キーで検索して患者2レコードオブジェクトを取得する
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <returns>該当患者データがあればレコード データがなければnull</returns>
		public PATIENT2? GetPatient2(string patientId) {
			PATIENT2? recordObj = null;
			PATIENT2_KEY1 key = new PATIENT2_KEY1();
			key.ID = patientId;
			try {
				// データベースをオープンする
				string errorMessage;
				if (!OpenDB(DbSpec.No.PATIENT2, Btrieve.OpenOperationCode.ReadOnly, out errorMessage)) {
					throw new Exception(errorMessage);
				}
				// 主キーでデータを取得する
				object dataObj = new object();
				int statusCode = dbCall.GetData(DbSpec.No.PATIENT2, (int) Btrieve.Command.GetEqual, ref dataObj, typeof (PATIENT2), key, 0);
				// データが無い場合NULL
				if (statusCode == Btrieve.ErrorCode.SUCCESS) {
					recordObj = (PATIENT2) dataObj;
				}
			} catch (Exception ex) {
				throw new Exception(ex.Message);
			}
			return recordObj;
		}

		#endregion

		#region PHOTOData

		/// <summary>
		/// 撮影画像テーブルを患者IDと写真NOで検索して撮影画像レコードオブジェクトを取得する
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <param name="photoNo">写真NO</param>
		/// <returns>該当撮影画像データがあればレコード データがなければnull</returns>
		public PHOTO? GetPhoto(string patientId, string photoNo) {
			// The comparer returns Break at the first record whose ID or PhotoNo differs, so only
			// the run of exact matches at the KEY01 start position is collected; if the first
			// record reached is not an exact match, the result is null.
			PHOTO? recordObj = null;

			// 患者IDで一致する検索結果を取得する
			var p = new DataComparer<PHOTO, PHOTO_KEY1>((P, K) => P.ID == K.ID && P.PhotoNo == K.PhotoNo ? CompareResult.Through : CompareResult.Break);
			var key = new PHOTO_KEY1 {ID = patientId, PhotoNo = photoNo};
			var rows = GetDataList<PHOTO, PHOTO_KEY1>(DbSpec.No.PHOTO, Btrieve.DbKey.KEY01, key, p);
			if (rows != null && 0 < rows.Count) {
				// When several records share the same ID and PhotoNo, the last one read in key
				// order is returned.
				recordObj = rows.Last();
			}
			return recordObj;
		}

		/// <summary>
		/// 撮影画像テーブルを取得し、患者一人が撮った写真データリストを返す
		/// ※削除フラグ立っているデータは取得しない
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <returns>撮影画像レコードオブジェクトリスト</returns>
		public List<PHOTO> GetPhotoList(string patientId) {
			// イテレータ
			var p = new DataComparer<PHOTO, PHOTO_KEY2>(
				(P, K) =>
					1 == P.bIsDelete ? CompareResult.Continue :
					P.ID != K.ID ? CompareResult.Break :
					CompareResult.Through);
			// リストから取得する
			var resultList = this.GetDataList<PHOTO, PHOTO_KEY2>(DbSpec.No.PHOTO, Btrieve.DbKey.KEY02, new PHOTO_KEY2 { ID = patientId }, p);
			// A deleted photo is skipped even when its ID differs, so the scan stops only at the
			// first non-deleted record that belongs to another patient.
			return resultList;
		}


		/// <summary>
		/// 撮影画像テーブルを患者IDと写真NOで検索して撮影画像レコードオブジェクトを取得する
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <param name="photoNo">写真NO</param>
		/// <returns>該当撮影画像データがあればレコード データがなければnull</returns>
		public PHOTO2? GetPhoto2(string patientId, string photoNo) {
			// Uses the same exact-match run and last-record rule as GetPhoto, on the PHOTO2 file.
			PHOTO2? recordObj = null;

			// 患者IDで一致する検索結果を取得する
			var p = new DataComparer<PHOTO2, PHOTO2_KEY1>((P, K) => P.ID == K.ID && P.PhotoNo == K.PhotoNo ? CompareResult.Through : CompareResult.Break);
			var key = new PHOTO2_KEY1 { ID = patientId, PhotoNo = photoNo };
			var rows = GetDataList<PHOTO2, PHOTO2_KEY1>(DbSpec.No.PHOTO2, Btrieve.DbKey.KEY01, key, p);
			if (rows != null && 0 < rows.Count) {
				recordObj = rows.Last();
			}
			return recordObj;
		}

		/// <summary>
		/// 撮影画像テーブルを取得し、患者一人が撮った写真データリストを返す
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <returns>撮影画像レコードオブジェクトリスト</returns>
		public List<PHOTO2> GetPhoto2List(string patientId) {
			// イテレータ
			DataComparer<PHOTO2, PHOTO2_KEY1> p = new DataComparer<PHOTO2, PHOTO2_KEY1>(
				(p1, p2) => p1.ID != p2.ID ? CompareResult.Break : CompareResult.Through);
			// リストから取得する
			var resultList = GetDataList<PHOTO2, PHOTO2_KEY1>(DbSpec.No.PHOTO2, Btrieve.DbKey.KEY01, new PHOTO2_KEY1 { ID = patientId }, p);
			// This comparer has no deleted check: every record with the same ID from the KEY01
			// position is returned, and the first record with another ID ends the scan.
			return resultList;
		}
		#endregion

		#region SLIDESHOWData

		/// <summary>
		/// スライドショーテーブルを患者IDとスライドショーNOで検索してスライドショーレコードオブジェクトを取得する
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <param name="slideshowNo">スライドショーNO</param>
		/// <returns>該当スライドショーデータがあればレコード データがなければnull</returns>
		public SLIDESHOW? GetSlideshow(string patientId, string slideshowNo) {
			// Both ID and No must match; returns the last of the consecutive matching records, or
			// null if there are none.
			SLIDESHOW? recordObj = null;

			// 患者IDで一致する検索結果を取得する
			var p = new DataComparer<SLIDESHOW, SLIDESHOW_KEY1>((P, K) => P.ID == K.ID && P.No == K.No ? CompareResult.Through : CompareResult.Break);
			var key = new SLIDESHOW_KEY1 {ID = patientId, No = slideshowNo};
			var rows = GetDataList<SLIDESHOW, SLIDESHOW_KEY1>(DbSpec.No.SLIDESHOW, Btrieve.DbKey.KEY01, key, p);
			if (rows != null && 0 < rows.Count) {
				recordObj = rows.Last();
			}
			return recordObj;
		}

		/// <summary>
		/// スライドショーテーブルを取得し、患者一人の データを返す
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <returns>スライドショーレコードオブジェクトリスト</returns>
		public List<SLIDESHOW> GetSlideshowList(string patientId) {
			// イテレータ
			var p = new DataComparer<SLIDESHOW, SLIDESHOW_KEY2>(
				(p1, p2) => p1.ID != p2.ID ? CompareResult.Break : CompareResult.Through);
			// リストから取得する
			var resultList = GetDataList<SLIDESHOW, SLIDESHOW_KEY2>(DbSpec.No.SLIDESHOW, Btrieve.DbKey.KEY02, new SLIDESHOW_KEY2 { ID = patientId }, p);
			// Scans KEY02 from the patient's ID and stops at the first record with another ID,
			// with no deleted-record filter.
			return resultList;
		}

		#endregion

		#region WPHOTOEXData

		/// <summary>
		/// 診断電子切手情報ヘッダテーブルを患者IDと識別コード、インデックス№で検索して診断電子切手レコードオブジェクトを取得する
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <param name="no">識別コード、インデックス№</param>
		/// <returns>該当診断電子切手情報ヘッダデータがあればレコード データがなければnull</returns>
		public WCPHOTOEX? GetWcPhotoEx(string patientId, string no) {
			// Both ID and No must match; returns the last record of the matching run, or null when
			// the first record reached does not match.
			WCPHOTOEX? recordObj = null;

			// 患者IDで一致する検索結果を取得する
			var p = new DataComparer<WCPHOTOEX, WCPHOTOEX_KEY1>((P, K) => P.ID == K.ID && P.No == K.No ? CompareResult.Through : CompareResult.Break);
			var key = new WCPHOTOEX_KEY1 {ID = patientId, No = no};
			var rows = GetDataList<WCPHOTOEX, WCPHOTOEX_KEY1>(DbSpec.No.WCPHOTOEX, Btrieve.DbKey.KEY01, key, p);
			if (rows != null && 0 < rows.Count) {
				recordObj = rows.Last();
			}
			return recordObj;
		}


		/// <summary>
		/// 診断電子切手情報ヘッダテーブルを患者IDで検索して診断電子切手情報ヘッダレコードオブジェクトリストを取得する
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <returns>該当診断電子切手情報ヘッダデータリスト</returns>
		public List<WCPHOTOEX> GetWcPhotoExList(string patientId) {
			// イテレータ
			var p = new DataComparer<WCPHOTOEX, WCPHOTOEX_KEY2>(
				(P, K) =>
					P.ID != K.ID ? CompareResult.Break :
					CompareResult.Through);
			// リストから取得する
			var resultList = GetDataList<WCPHOTOEX, WCPHOTOEX_KEY2>(DbSpec.No.WCPHOTOEX, Btrieve.DbKey.KEY02, new WCPHOTOEX_KEY2{ID = patientId}, p);
			// Returns every record for the patient in KEY02 order; the scan ends at the first
			// record with another ID.
			return resultList;
		}


		/// <summary>
		/// 診断電子切手情報添付ファイルテーブルを患者IDと識別コード、インデックス№で検索して診断電子切手レコードオブジェクトを取得する
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <param name="no">識別コード、インデックス№</param>
		/// <returns>該当診断電子切手情報添付ファイルデータリスト</returns>
		public List<WCPHOTOEXIMG> GetWcPhotoExImgList(string patientId, string no) {
			// イテレータ
			var p = new DataComparer<WCPHOTOEXIMG, WCPHOTOEXIMG_KEY1>(
				(P, K) =>
					P.ID == K.ID && P.No == K.No ? CompareResult.Through : CompareResult.Break);
			// Unlike GetWcPhotoEx, every record in the run of exact ID and No matches is returned,
			// not only the last one.
			var key = new WCPHOTOEXIMG_KEY1 {ID = patientId, No = no};
			// リストから取得する
			var resultList = GetDataList<WCPHOTOEXIMG, WCPHOTOEXIMG_KEY1>(DbSpec.No.WCPHOTOEXIMG, Btrieve.DbKey.KEY01, key, p);
			return resultList;
		}

		/// <summary>
		/// 診断電子切手情報添付ファイルテキスト用のテーブルを患者IDと識別コード、インデックス№で検索して診断電子切手レコードオブジェクトを取得する
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <param name="no">識別コード、インデックス№</param>
		/// <returns>該当診断電子切手情報添付ファイルテキストデータリスト</returns>
		public List<WCPHOTOEXTEXT> GetWcPhotoExTextList(string patientId, string no) {
			// イテレータ
			var p = new DataComparer<WCPHOTOEXTEXT, WCPHOTOEXTEXT_KEY1>(
				(P, K) =>
					P.ID == K.ID && P.No == K.No ? CompareResult.Through : CompareResult.Break);
			// Every record in the run of exact ID and No matches is returned, in KEY01 order, or
			// null if the run is empty.
			var key = new WCPHOTOEXTEXT_KEY1 {ID = patientId, No = no};
			// リストから取得する
			var resultList = GetDataList<WCPHOTOEXTEXT, WCPHOTOEXTEXT_KEY1>(DbSpec.No.WCPHOTOEXTEXT, Btrieve.DbKey.KEY01, key, p);
			return resultList;
		}

		#endregion

		#region OWNERData

		/// <summary>
		/// オーナーテーブルから飼い主名をキーに飼い主リストを取得する
		/// </summary>
		/// <param name="ownerName">飼い主名</param>
		/// <returns>オーナーレコードオブジェクトリスト</returns>
		public List<OWNER> GetOwnerList(string ownerName) {
			// イテレータ
			var p = new DataComparer<OWNER, OWNER_KEY2>(
				(P, K) =>
					P.OwnerName != ownerName ? CompareResult.Break :
					CompareResult.Through);
			// リストから取得する
			var resultList = GetDataList<OWNER, OWNER_KEY2>(DbSpec.No.OWNER, Btrieve.DbKey.KEY02, new OWNER_KEY2{OwnerName = ownerName}, p);
			// The comparer checks the captured ownerName rather than the key argument; both hold
			// the same value, so only owners whose name equals it exactly are returned, in KEY02
			// order.
			return resultList;
		}

		#endregion

		#region CONDITIONData

		/// <summary>
		/// コンディションデータを全件取得する
		/// </summary>
		/// <returns>コンディションリスト</returns>
		public List<CONDITION> GetConditionList() {
			// Returns all CONDITION records in KEY02 order, with no filter.
			var key = new CONDITION_KEY2();
			return this.GetDataList<CONDITION, CONDITION_KEY2>(DbSpec.No.CONDITION, Btrieve.DbKey.KEY02, key, null);
		}

		#endregion

		#region DOCTORData

		/// <summary>
		/// 獣医師テーブルを主キーで検索して獣医師レコードオブジェクトを取得する
		/// </summary>
		/// <param name="id">獣医師ID</param>
		/// <returns>該当獣医師データがあればレコード データがなければnull</returns>
		public DOCTOR? GetDoctor(string id) {
			// Unlike GetPatient, this lookup has no try block, so an exception from a failed open
			// or from GetData reaches the caller unchanged.
			DOCTOR? recordObj = null;
			var key = new DOCTOR_KEY1
				{
				ID = id
				};

			// データベースをオープンする
			string errorMessage;
			if (!OpenDB(DbSpec.No.DOCTOR, Btrieve.OpenOperationCode.ReadOnly, out errorMessage)) {
				throw new Exception(errorMessage);
			}

			// 主キーでデータを取得する
			object dataObj = new object();
			int statusCode = dbCall.GetData(DbSpec.No.DOCTOR, (int) Btrieve.Command.GetEqual, ref dataObj, typeof (DOCTOR), key, 0);

			// データが無い場合NULL
			if (statusCode == Btrieve.ErrorCode.SUCCESS) {
				recordObj = (DOCTOR) dataObj;
			}
			return recordObj;
		}

		/// <summary>
		/// 獣医師ファイルを全件取得する
		/// </summary>
		/// <returns>獣医師リスト</returns>
		public List<DOCTOR> GetDoctorList() {
			// Returns every DOCTOR record in KEY02 order.
			var key = new DOCTOR_KEY2();
			return GetDataList<DOCTOR, DOCTOR_KEY2>(DbSpec.No.DOCTOR, Btrieve.DbKey.KEY02, key, null);
		}

		#endregion

		#region RESERVATIONData

		/// <summary>
		/// 予約情報テーブルを予約登録キーで検索して予約情報レコードオブジェクトを取得する
		/// </summary>
		/// <param name="reg">予約登録キー</param>
		/// <returns>該当予約情報データがあればレコード データがなければnull</returns>
		public RESERVATION? GetReservation(string reg) {
			// An equal-key get on the reservation registration key; returns null when no record
			// has exactly this key or the get returns another non-success status.
			RESERVATION? recordObj = null;
			RESERVATION_KEY1 key = new RESERVATION_KEY1();
			key.ReservationReg = reg;
			try {
				// データベースをオープンする
				string errorMessage;
				if (!OpenDB(DbSpec.No.RESERVATION, Btrieve.OpenOperationCode.ReadOnly, out errorMessage)) {
					throw new Exception(errorMessage);
				}
				// 主キーでデータを取得する
				object dataObj = new object();
				int statusCode = dbCall.GetData(DbSpec.No.RESERVATION, (int) Btrieve.Command.GetEqual, ref dataObj, typeof (RESERVATION), key, 0);
				// データが無い場合NULL
				if (statusCode == Btrieve.ErrorCode.SUCCESS) {
					recordObj = (RESERVATION) dataObj;
				}
			} catch (Exception ex) {
				throw new Exception(ex.Message);
			}
			return recordObj;
		}

		/// <summary>
		/// 予約情報テーブルを患者登録キーで検索して予約情報レコードオブジェクトリストを取得する
		/// </summary>
		/// <param name="patientId">患者ID</param>
		/// <returns>該当予約情報データがあればレコード データがなければnull</returns>
		public List<RESERVATION> GetReservationList(string patientId) {
			// イテレータ
			var p = new DataComparer<RESERVATION, RESERVATION_KEY2>(
				(P, K) =>
					P.PatientReg != K.PatientReg ? CompareResult.Break :
					CompareResult.Through);
			// PatientReg is filled from patientId; the scan returns every reservation with that
			// value and stops at the first record with another value.
			var key = new RESERVATION_KEY2 {PatientReg = patientId};
			// リストから取得する
			var resultList = GetDataList<RESERVATION, RESERVATION_KEY2>(DbSpec.No.RESERVATION, Btrieve.DbKey.KEY02, key, p);
			return resultList;
		}

		/// <summary>
		/// 予約情報テーブルから予約日キーでBEGIN~ENDにマッチしたレコードリストを返す
		/// </summary>
		/// <param name="begin">検索開始日</param>
		/// <param name="end">検索終了日</param>
		/// <returns>該当予約情報データがあればレコード データがなければnull</returns>
		public List<RESERVATION> GetReservationList(DateTime begin, DateTime end) {
			// Both dates are formatted as eight-digit yyyyMMdd strings so that string comparison
			// follows date order; the time of day is ignored.
			List<RESERVATION> resultList = null;
			// 検索キーに、予約日開始日を指定する
			var key = new RESERVATION_KEY7 {Date = begin.ToString("yyyyMMdd")};

			// 予約日終了日まで繰り返し記録を取得する
			string endDate = end.ToString("yyyyMMdd");

			try {
				// データベースをオープンする
				string errorMessage;

				if (!OpenDB(DbSpec.No.RESERVATION, Btrieve.OpenOperationCode.ReadOnly, out errorMessage)) {
					throw new Exception(errorMessage);
				}

				// 予約日キーでデータを取得する
				object dataObj = new object();
				// The scan starts at the first record whose KEY07 date is not before begin.
				int statusCode = dbCall.GetData(DbSpec.No.RESERVATION, (int) Btrieve.Operation.BO_GET_GE, ref dataObj, typeof (RESERVATION), key, (int) Btrieve.DbKey.KEY07);
				// データが無くなるまで繰り返す処理
				while (Btrieve.ErrorCode.SUCCESS == statusCode) {
					RESERVATION recordObj = (RESERVATION) dataObj;
					// CompareTo above zero means the record's date is after endDate, so
					// reservations dated on endDate itself are still included; this scan has no
					// cancellation check.
					if (0 < recordObj.Date.CompareTo(endDate)) {
						break;
					}
					if (resultList == null) {
						resultList = new List<RESERVATION>();
					}
					resultList.Add(recordObj);
					statusCode = dbCall.GetData(DbSpec.No.RESERVATION, (int) Btrieve.Command.GetNext, ref dataObj, typeof (RESERVATION), key, (int) Btrieve.DbKey.KEY07);
				}
			} catch (Exception ex) {
				throw new Exception(ex.Message);
			}
			// Returns null when no reservation falls in the range, including when begin is after
			// end, because the first record reached already fails the end check.
			return resultList;
		}

		#endregion

		#region CATEGORYData

		/// <summary>
		/// 分類テーブルを主キーで検索して分類レコードオブジェクトを取得する
		/// </summary>
		/// <param name="type">分類区分</param>
		/// <param name="id">分類ID</param>
		/// <returns>該当分類データがあればレコードデータ、無い場合はnull</returns>
		public CATEGORY? GetCategory(CategoryType type, string id) {
			// type.ToString("D") writes the enum's underlying number as decimal text; for example,
			// a member with value 3 becomes "3", and that text is the FID part of the key.
			CATEGORY? recordObj = null;
			// 分類区分と分類IDを指定する
			var key = new CATEGORY_KEY1 {FID = type.ToString("D"), CategoryID = id};

			// データベースをオープンする
			string errorMessage;
			
			// As in GetDoctor, errors here are not rewrapped and propagate as raised.
			if (!OpenDB(DbSpec.No.CATEGORY, Btrieve.OpenOperationCode.ReadOnly, out errorMessage)) {
				throw new Exception(errorMessage);
			}

			// 主キーでデータを取得する
			object dataObj = new object();
			int statusCode = dbCall.GetData(DbSpec.No.CATEGORY, (int) Btrieve.Command.GetEqual, ref dataObj, typeof (CATEGORY), key, 0);
			// データが無い場合NULL
			if (statusCode == Btrieve.ErrorCode.SUCCESS) {
				recordObj = (CATEGORY) dataObj;
			}
			return recordObj;
		}

		/// <summary>
		/// 分類ファイルを分類区分キーで検索して分類レコードオブジェクトを取得する
		/// </summary>
		/// <param name="type">分類区分</param>
		/// <returns>そのような分類がある場合はリスト、ない場合はnull</returns>
		public List<CATEGORY> GetCategoryList(CategoryType type) {
			// イテレータ
			var p = new DataComparer<CATEGORY, CATEGORY_KEY2>(
				(c, k) =>
					c.FID != k.FID ? CompareResult.Break :
					CompareResult.Through);
			// Uses the same decimal-text FID as GetCategory; the scan returns every category of
			// that type and stops at the first other FID.
			var key = new CATEGORY_KEY2 {FID = type.ToString("D")};
			// リストから取得する
			var resultList = GetDataList<CATEGORY, CATEGORY_KEY2>(DbSpec.No.CATEGORY, Btrieve.DbKey.KEY02, key, p);
			return resultList;
		}

		#endregion

		#region MATERIALData

		/// <summary>
		/// 素材テーブルを主キーで検索して素材レコードオブジェクトを取得する
		/// </summary>
		/// <param name="no">素材No.</param>
		/// <returns>該当素材データがあればレコード データがなければnull</returns>
		public MATERIAL? GetMaterial(string no) {
			// An equal-key lookup on MaterialNo with no try block; returns null when no record is
			// found.
			MATERIAL? recordObj = null;
			MATERIAL_KEY1 key = new MATERIAL_KEY1 {MaterialNo = no};

			// データベースをオープンする
			string errorMessage;
			if (!OpenDB(DbSpec.No.MATERIAL, Btrieve.OpenOperationCode.ReadOnly, out errorMessage)) {
				throw new Exception(errorMessage);
			}

			// 主キーでデータを取得する
			object dataObj = new object();
			int statusCode = dbCall.GetData(DbSpec.No.MATERIAL, (int) Btrieve.Command.GetEqual, ref dataObj, typeof (MATERIAL), key, 0);

			// データが無い場合NULL
			if (statusCode == Btrieve.ErrorCode.SUCCESS) {
				recordObj = (MATERIAL) dataObj;
			}
			return recordObj;
		}

		#endregion

		#region データベース操作関数

		/// <summary>
		/// 予約情報を登録します
		/// </summary>
		/// <param name="reservation">予約情報</param>
		public void InsertReservation(RESERVATION reservation) {
			// Both tables are opened exclusively before the transaction starts; if either is
			// already open in another mode, OpenDB closes and reopens it. They stay open
			// afterwards, and later read-only calls reuse these handles because OpenDB only checks
			// whether a file number is listed.
			try {
				string errorMessage;
				// 予約情報テーブルを排他的にオープンする
				if (!OpenDB(DbSpec.No.RESERVATION, Btrieve.OpenOperationCode.Exclusive, out errorMessage)) {
					throw new Exception(errorMessage);
				}

				// システム管理テーブルを排他的にオープンする
				if (!OpenDB(DbSpec.No.INDEXCONTROL, Btrieve.OpenOperationCode.Exclusive, out errorMessage)) {
					throw new Exception(errorMessage);
				}

				// 排他的オープン時はトランザクション処理開始
				dbCall.BeginTransaction();

				// 予約登録キー
				string key = "0001" + DateTime.Now.ToString("yyyyMMdd");
				// The control key is the fixed prefix "0001" followed by today's yyyyMMdd, so
				// serials restart each day; maxIndex stays -1 when no control row exists for that
				// key, which selects insert instead of update.
				int maxIndex = -1;
				// システム管理テーブルから最大値を取得する
				object indexObj = new INDEXCONTROL();
				// システムID,該当年月日を検索キーにする
				INDEXCONTROL_KEY1 indexKey = new INDEXCONTROL_KEY1 {Control = key};

				// The equal-key get reads the day's current serial, and any non-success status is
				// treated as no row. On the first reservation of a day the index is 0 and a new
				// row is inserted; later a stored 41 is updated to 42.
				int status = dbCall.GetData(DbSpec.No.INDEXCONTROL, (int) Btrieve.Command.GetEqual, ref indexObj, typeof (INDEXCONTROL), indexKey, 0);
				if (status == Btrieve.ErrorCode.SUCCESS) {
					// データがあれば ControlIndexを取得する
					maxIndex = ((INDEXCONTROL) indexObj).ControlIndex;
				}
				// 予約登録キー=当年月日[yyyyMMdd]+最大連番+1
				int index = maxIndex + 1;

				// 更新データ
				object indexData = new INDEXCONTROL {Control = key, ControlIndex = index};

				// 検索結果がなければ挿入処理に分岐
				if (maxIndex == -1) {
					// INDEXCONTROLに挿入する
					status = dbCall.InsertData(DbSpec.No.INDEXCONTROL, ref indexData, typeof (INDEXCONTROL));
					// Each failed write throws, which sends control to the catch block and its
					// AbortTransaction call instead of EndTransaction.
					if (status != Btrieve.ErrorCode.SUCCESS) {
						// 挿入失敗時は例外を発生させて処理abort
						throw new Exception(string.Format("システムID管理データの挿入に失敗しました。(Status:{0} {1})", status, Btrieve.ErrorMessage[status]));
					}
				} else {
					// INDEXCONTROLを更新する
					status = dbCall.UpdateData(DbSpec.No.INDEXCONTROL, ref indexData, typeof (INDEXCONTROL), indexKey);
					if (status != Btrieve.ErrorCode.SUCCESS) {
						// 更新失敗時は例外を発生させて処理abort
						throw new Exception(string.Format("システムID管理データの更新に失敗しました。(Status:{0} {1})", status, Btrieve.ErrorMessage[status]));
					}
				}

				// 予約登録キーを生成する
				reservation.ReservationReg = string.Format("000{0}{1:D9}", key.Substring(4), index);
				// 予約情報レコードを生成する
				object reservationObj = reservation;
				// RESERVATIONに挿入する
				status = dbCall.InsertData(DbSpec.No.RESERVATION, ref reservationObj, typeof (RESERVATION));
				// ReservationReg was set to "000", then the eight-digit date taken from key after
				// its four-character prefix, then the serial padded to nine digits; serial 42
				// gives "000" + yyyyMMdd + "000000042", 20 characters.
				if (status != Btrieve.ErrorCode.SUCCESS) {
					// 挿入失敗時は例外を発生させて処理abort
					throw new Exception(string.Format("予約情報の挿入に失敗しました。(Status:{0} {1})", status, Btrieve.ErrorMessage[status]));
				}

				// コミットを実行し、トランザクション処理を正常終了する
				dbCall.EndTransaction();
			} catch (Exception ex) {
				// ABORTを実行し、トランザクション処理を異常終了する
				dbCall.AbortTransaction();
				// AbortTransaction runs for every failure, including a failed open before
				// BeginTransaction was reached; the exception is then rethrown with only its
				// message.
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// データベースをオープンする
		/// </summary>
		/// <param name="dbNo">対象のデータベースファイル番号</param>
		/// <param name="mode">ファイルの定数</param>
		/// <param name="errorMessage">エラーメッセージ</param>
		/// <returns>正否</returns>
		private bool OpenDB(DbSpec.No dbNo, Btrieve.OpenOperationCode mode, out string errorMessage) {
			// errorMessage stays empty unless Open returns a non-success status; if dbCall.Open
			// itself throws, the method still returns false with an empty message.
			errorMessage = "";

			// 既にオープンしている場合は処理を終了（排他的オープンの要求時は閉じてオープンし直す）
			if (openedDbNo != null && openedDbNo.Contains(dbNo)) {
				// A file already on the list is reused in whatever mode it was first opened; only
				// an exclusive request forces a close and reopen.
				if (mode != Btrieve.OpenOperationCode.Exclusive) return true;
				CloseDB(dbNo);
			}

			try {
				// データベースファイルをオープンする
				int status = dbCall.Open(dbNo, (int) mode);
				switch (status) {
					case Btrieve.ErrorCode.SUCCESS:
						// オープンしたデータベースファイル番号リスト管理に加える
						if (openedDbNo == null) {
							// The list is created on the first successful open and is never set
							// back to null.
							openedDbNo = new List<DbSpec.No>();
						}
						openedDbNo.Add(dbNo);
						break;
					default:
						// The failure text uses the file name from DbSpec.BtrFiles, plus the known
						// status message when Btrieve.ErrorMessage has one, otherwise the raw
						// status number.
						errorMessage = string.Format("{0} のオープンに失敗しました。(Status: {1};)", DbSpec.BtrFiles[dbNo],
							Btrieve.ErrorMessage.ContainsKey(status) ? Btrieve.ErrorMessage[status] : status.ToString());
						// Throwing here only routes the failure into the catch below, which logs
						// it and turns it into a false return.
						throw new Exception(errorMessage);
				}
			} catch (Exception ex) {
				LogFile.Instance.Write(LogFile.Level.Error, @"データベースのオープンに失敗しました。" + ex.Message, this);
				return false;
			}
			return true;
		}

		/// <summary>
		/// データベースをクローズる
		/// </summary>
		/// <param name="dbNo">対象のデータベースファイル番号</param>
		private void CloseDB(DbSpec.No dbNo) {
			// Closing a file that is not on the list does nothing, so dbCall.Close is called only
			// for files this instance opened.
			if (this.openedDbNo == null || !this.openedDbNo.Contains(dbNo)) return;
			openedDbNo.Remove(dbNo);
			dbCall.Close(dbNo);
		}
		/// <summary>
		/// 全てのオープンDBをクローズる
		/// </summary>
		private void CloseOpenedDB() {
			// Every listed file is closed and the list emptied, so a later OpenDB opens files
			// afresh.
			if (this.openedDbNo != null && 0 < this.openedDbNo.Count) {
				foreach (var number in this.openedDbNo) {
					dbCall.Close(number);
				}
				this.openedDbNo.Clear();
			}
		}

		#endregion

		#region private メソッド

		/// <summary>
		/// 主キーで検索結果レコードオブジェクトリストを取得する
		/// </summary>
		/// <param name="key">検索キー</param>
		/// <returns>検索結果レコードオブジェクトリスト</returns>
		private List<PATIENT> GetPatientListByKey1(PATIENT_KEY1 key) {
			// イテレータ
			var p = new DataComparer<PATIENT, PATIENT_KEY1>(
				(p1, key1) =>
					p1.IsDeleted == 1 ? CompareResult.Continue :
					p1.ID != key1.ID ? CompareResult.Break :
					CompareResult.Through);

			// リストから取得する
			var result = GetDataList<PATIENT, PATIENT_KEY1>(DbSpec.No.PATIENT, Btrieve.DbKey.KEY01, key, p);
			// Returns the non-deleted patients whose ID equals key.ID; a deleted record is passed
			// over even if its ID differs, and the first live record with another ID ends the
			// scan.
			return result;
		}

		/// <summary>
		/// 患者名で検索結果レコードオブジェクトリストを取得する
		/// </summary>
		/// <param name="key">検索キー</param>
		/// <returns>検索結果レコードオブジェクトリスト</returns>
		private List<PATIENT> GetPatientListByKey2(PATIENT_KEY2 key) {
			// イテレータ
			var p = new DataComparer<PATIENT, PATIENT_KEY2>(
				(p1, key1) =>
					1 == p1.IsDeleted ? CompareResult.Continue :
					!p1.Name.StartsWith(key1.Name) ? CompareResult.Break :
					CompareResult.Through);

			// リストから取得する
			var result = GetDataList<PATIENT, PATIENT_KEY2>(DbSpec.No.PATIENT, Btrieve.DbKey.KEY02, key, p);
			// The scan relies on Key2 order placing names with this prefix together after the
			// start position; the first live name without the prefix ends it, while deleted rows
			// are skipped.
			return result;
		}

		/// <summary>
		/// かな名で検索結果レコードオブジェクトリストを取得する
		/// </summary>
		/// <param name="key">検索キー</param>
		/// <returns>検索結果レコードオブジェクトリスト</returns>
		private List<PATIENT> GetPatientListByKey3(PATIENT_KEY3 key) {
			// イテレータ
			var p = new DataComparer<PATIENT, PATIENT_KEY3>(
				(p1, key1) =>
					p1.IsDeleted == 1 ? CompareResult.Continue :
					!p1.Namekana.StartsWith(key1.Namekana) ? CompareResult.Break :
					CompareResult.Through);

			// リストから取得する
			var result = GetDataList<PATIENT, PATIENT_KEY3>(DbSpec.No.PATIENT, Btrieve.DbKey.KEY03, key, p);
			// Works the same way on Namekana with Key3, which is how both the full-width and
			// half-width kana searches find their prefix matches.
			return result;
		}

		/// <summary>
		/// 患者IDで検索結果レコードオブジェクトリストを取得する
		/// </summary>
		/// <param name="key">検索キー</param>
		/// <returns>検索結果レコードオブジェクトリスト</returns>
		private List<PATIENT> GetPatientListByKey4(PATIENT_KEY4 key) {
			// イテレータ
			var p = new DataComparer<PATIENT, PATIENT_KEY4>(
				(P, K) =>
					1 == P.IsDeleted ? CompareResult.Continue :
					P.ShowID != key.ShowID ? CompareResult.Break :
					CompareResult.Through);

			// リストから取得する
			var result = GetDataList<PATIENT, PATIENT_KEY4>(DbSpec.No.PATIENT, Btrieve.DbKey.KEY04, key, p);
			// Compares against the captured key rather than K; both hold the same value, so only
			// exact ShowID matches are returned, skipping deleted rows.
			return result;
		}
		#endregion
	}
}
