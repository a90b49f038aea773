/*
 * Holds the fixed lookup data shared by the access layer: a table from engine status numbers to
 * Japanese messages for users, and integer enums for key numbers, open modes, operation codes and
 * status codes. None of it runs any logic. The dictionary is filled by a collection initializer
 * the first time any member of the class is touched, so a repeated key there throws during type
 * initialization and makes every member of the class unusable. Status values use the same numbers
 * as the dictionary keys, so a status cast to Int32 finds its message directly. Each message
 * already begins with its own number and a colon, and uses \n for line breaks when displayed.
 */
using System;
using System.Collections.Generic;

namespace Rise.MiviLia.Database
{
    /// <summary>
    /// Btrieveで使用するエラーコードを全て記述する専用クラスです。
    /// </summary>
    public static class Btrieve
    {
        #region エラーメッセージ

        /// <summary>
        /// SqlErrorCodeからエラーメッセージを割り出すためのDictionaryです。
        /// </summary>
        public static readonly Dictionary<Int32, String> ErrorMessage = new Dictionary<Int32, String> {
        { 1, "1:オペレーションパラメータが不正です。" },
        { 2, "2:I/Oエラーが発生しました。\nファイルが破損している可能性があります。" },
        { 3, "3:ファイルがオープンされていません。" },
        { 4, "4:指定したキー値が見つかりません。" },
        { 5, "5:レコードのキーフィールドに重複キー値があります。\nすでに登録されているものをインサートしようとしました。" },
        { 6, "6:キー番号パラメータが不正です。" },
        { 7, "7:キー番号が変更されています。" },
        { 8, "8:カレントポジションが不正です。" },
        { 9, "9:ファイルの終わりに対して操作が行われました。" },
        { 10, "10:キー項目は変更できません。" },
        { 11, "11:指定されたファイル名は不正です。" },
        { 12, "12:指定されたファイルがありません。" },
        { 13, "13:拡張ファイルのエクステンションファイルを\nオープンできません。" },
        { 14, "14:プリイメージファイルを作成できないか、\nまたは開くことが出来ません。" },
        { 15, "15:プリイメージング中にI/Oエラーが発生しました。" },
        { 16, "16:拡張エラーが発生しました。" },
        { 17, "17:クローズエラーが発生しました。" },
        { 18, "18:データベースを保存するドライブが一杯です。" },
        { 19, "19:回復不可能なエラーが発生しました。" },
        { 20, "20:MKDEまたはBtrieveリクエスタが実行されていません。\nネットワークシステムの場合は接続を確認してください。" },
        { 21, "21:キーバッファパラメータが短すぎます。" },
        { 22, "22:データバッファパラメータが短すぎます。" },
        { 23, "23:ポジションブロックパラメータの長さが128バイトではありません。" },
        { 24, "24:ページサイズまたはデータバッファサイズが不正です。" },
        { 25, "25:指定されたファイルを作成できません。" },
        { 26, "26:指定されたキーのセグメント数が不正です。" },
        { 27, "27:キー位置が不正です。" },
        { 28, "28:レコード長が不正です。" },
        { 29, "29:キー長が不正です。" },
        { 30, "30:指定されたファイルはBtrieve互換ファイルではありません。" },
        { 31, "31:ファイルは既に拡張されています。" },
        { 32, "32:ファイルを拡張できません。" },
        { 33, "33:MicroKernelをアンロードできません。" },
        { 34, "34:拡張部分に指定された名前が不正です。" },
        { 35, "35:ディレクトリエラーが発生しました。\nデータベースとして指定したフォルダが無い可能性があります。" },
        { 36, "36:トランザクションエラーが発生しました。" },
        { 37, "37:別のトランザクションが実行中です。" },
        { 38, "38:トランザクション制御ファイルI/Oエラーが発生しました。" },
        { 39, "39:END TRANSACTIONまたはABORT TRANSACTIONの前には\nBEGIN TRANSACTIONオペレーションを実行しなければなりません。" },
        { 40, "40:ファイルアクセス要求が許容されるファイルの最大数を超えました。" },
        { 41, "41:実行しようとした操作は許可されていません。" },
        { 42, "42:以前にアクセラレイトモードでオープンされたファイルが\nクローズされていません。" },
        { 43, "43:指定されたレコードアドレスは不正です。" },
        { 44, "44:指定されたキーのインデックスパスは不正です。" },
        { 45, "45:指定されたキー属性は不正です。" },
        { 46, "46:要求されたファイルへのアクセスが拒否されました。" },
        { 47, "47:オープンされているファイル数が\n許容される最大数を超えました。" },
        { 48, "48:オルタネートコレーティングシーケンス定義が不正です。" },
        { 49, "49:拡張キータイプが不正です。" },
        { 50, "50:ファイルのオーナネームが既に設定されています。" },
        { 51, "51:オーナーネームが不正です。" },
        { 52, "52:キャッシュへの書き込み中にエラーが発生しました。" },
        { 53, "53:言語インタフェースのバージョンが不正です。" },
        { 54, "54:レコードの可変長部分が破損しています。" },
        { 55, "55:アプリケーションがオートインクリメントキーに\n不正な属性を設定しました。" },
        { 56, "56:インデックスが不完全です。" },
        { 57, "57:拡張メモリエラーが発生しました。" },
        { 58, "58:圧縮バッファ長が短すぎます。" },
        { 59, "59:指定されたファイルは既に存在します。" },
        { 60, "60:指定されたリジェクトカウントに達しました。" },
        { 61, "61:作業領域が小さすぎます。" },
        { 62, "62:ディスクリプタが間違っています。" },
        { 63, "63:INSERT EXTENDEDオペレーションで指定された\nデータバッファが不正です。" },
        { 64, "64:フィルタ制限に達しました。" },
        { 65, "65:フィールドオフセットが不正です。" },
        { 66, "66:オープンできるデータベースの最大数を超えました。" },
        { 67, "67:MicroKernelが、SQLデータ辞書ファイルをオープンできません。" },
        { 68, "68:RI Delete Cascadeオペレーションを実行できません。" },
        { 69, "69:Deleteオペレーションが、\n破損したファイルのレコードに対して指定されました。" },
        { 71, "71:参照整合性の定義に誤りがあります。" },
        { 72, "72:参照整合性の参照ファイルをオープンできません。" },
        { 73, "73:参照整合性の定義が同期していません。" },
        { 74, "74:トランザクションを中止しました。" },
        { 75, "75:SERVER ROUTING LIST TOO SMALL" },
        { 76, "76:参照しているファイルに矛盾があります。" },
        { 77, "77:ウェイトエラーが発生しました。" },
        { 78, "78:デッドロックを検出しました。" },
        { 79, "79:プログラムエラーが発生しました。" },
        { 80, "80:レコードレベルの矛盾が生じました。" },
        { 81, "81:ロックエラーが発生しました。" },
        { 82, "82:ポジションを失いました。" },
        { 83, "83:トランザクション外で読み込んだレコードを変更しようとしました。" },
        { 84, "84:レコードまたはページがロックされています。" },
        { 85, "85:ファイルがロックされています。" },
        { 86, "86:ファイルテーブルが一杯です。" },
        { 87, "87:ハンドルテーブルが一杯です。" },
        { 88, "88:不一致モードエラーが発生しました。" },
        { 89, "89:名前エラーが発生しました。" },
        { 90, "90:リダイレクトデバイステーブルが一杯です。" },
        { 91, "91:サーバエラーです。" },
        { 92, "92:トランザクションテーブルが一杯です。" },
        { 93, "93:レコードロックの種類が一致していません。" },
        { 94, "94:パーミッションエラーが発生しました。" },
        { 95, "95:セッションは既に無効になっています。\nネットワークシステムの場合はネットワークが切断された可能性があります。" },
        { 96, "96:通信環境にエラーが発生しました。" },
        { 97, "97:データバッファが小さすぎます。" },
        { 98, "98:内部トランザクションエラーが発生しました。" },
        { 99, "99:BtrieveリクエスタがNetWareランタイムサーバにアクセスできません。" },
        { 100, "100:使用可能なキャッシュバッファがありません。" },
        { 101, "101:オペレーティングシステムのメモリが不十分です。" },
        { 102, "102:スタック領域が不十分です。" },
        { 103, "103:Chunkのオフセットが大きすぎます。" },
        { 104, "104:MicroKernelはロケールを認識しません。" },
        { 105, "105:可変長部割り当てテーブル(VAT)を持つファイルを作成できません。" },
        { 106, "106:Get Next Chunkオペレーションを実行できません。" },
        { 107, "107:アプリケーションはVer6.0より前のファイルに\nChunkオペレーションを実行しようとしました。" },
        { 109, "109:セマフォの作成時またはアクセス時に不明なエラーが発生しました。" },
        { 110, "110:アーカイブログ設定ファイルにアクセスできません。" },
        { 111, "111:指定されたファイル名は、アーカイブログ設定ファイル内に見つかりませんでした。" },
        { 112, "112:指定されたファイルは他のクライアントが使用しています。" },
        { 113, "113:指定されたファイルのアーカイブログファイルが見つかりません。" },
        { 114, "114:指定されたファイルのアーカイブログが不正です。" },
        { 115, "115:アーカイブログダンプファイルにアクセスできません。" },
        { 116, "116:このファイルは、ゲートウェイとして機能している\n別のMicroKernelエンジンが所有しています。" },
        { 130, "130:使用可能なシステムロックがありません。" },
        { 132, "132:ファイルが、サイズの限界に達しました。" },
        { 133, "133:同じデータファイルに６人以上のユーザが\n同時にアクセスしようとしました。" },
        { 134, "134:インターナショナルソート規則(ISR)を読み込めませんでした。" },
        { 135, "135:指定されたインターナショナルソート規則(ISR)テーブルは\n破損しているか、または不正です。" },
        { 136, "136:指定されたオルタネートコレーティングシーケンスは\nファイル内に見つかりません。" },
        { 138, "138:NULLインジケータのポジションが不正です。" },
        { 139, "139:キー番号内に不正な値を検出しました。" },
        { 140, "140:セーブポイントIDが不正です。" },
        { 143, "143:セキュリティ設定されたMKDEデータベースのファイルに、権限無しでアクセスできません。" },
        { 147, "147:ログセグメントが見つかりません。" },
        { 148, "148:ロールフォワードエラーが発生しました。" },
        { 151, "151:ネストレベルが深すぎます。" },
        { 161, "161:ユーザライセンスの最大数に達しました。" },
        { 162, "162:クライアントテーブルが一杯です。\nMicroKernelエンジンのシステムリソース設定で、\nアクティブクライアント数を大きくしてください。" },
        { 163, "163:NULLインジケータを最後のセグメントにすることはできません。" },
        { 1001, "1001:ロックパラメータが範囲外です。" },
        { 1002, "1002:メモリ割り当てエラーが発生しました。" },
        { 1003, "1003:指定されたメモリサイズパラメータが不正です。" },
        { 1004, "1004:ページサイズエラーが発生しました。" },
        { 1005, "1005:プリイメージまたはロックファイルドライブパラメータが不正です。" },
        { 1006, "1006:プリイメージバッファパラメータが範囲外です。" },
        { 1007, "1007:ファイルパラメータが範囲外です。" },
        { 1008, "1008:初期化パラメータが不正です。" },
        { 1009, "1009:トランザクションファイル名パラメータが不正です。" },
        { 1010, "1010:トランザクション制御ファイルのアクセス中に\nエラーが発生しました。" },
        { 1011, "1011:圧縮バッファパラメータが範囲外です。" },
        { 1012, "1012:/nオプションが不正です。" },
        { 1013, "1013:タスクリストがいっぱいです。" },
        { 1015, "1015:MicroKernelに渡されたポインタパラメータの\nいずれかが不正です。" },
        { 1016, "1016:MicroKernelはすでに初期化されています。" },
        { 1017, "1017:Btrieveリクエスタが\nリソースファイルWBTRVRES.DLLを見つけられません。" },
        { 1018, "1018:アプリケーションがBtrieveコールバック関数から\nMicroKernelを呼び出そうとしました。" },
        { 1019, "1019:アプリケーションのBtrieveコールバック関数の要求で、\nMicroKernelが現在のBtrieveオペレーションをキャンセルしました。" },
        { 1020, "1020:Btrieveリクエスタインタフェースの通信エラーです。" },
        { 1021, "1021:MicroKernelが初期化に失敗しました。" },
        { 1022, "1022:MicroKernelはシャットダウン中です。" },
        { 2000, "2000:内部エラーです。" },
        { 2001, "2001:メモリの割り当てが不十分です。" },
        { 2003, "2003:リクエスタは指定されたファイルへのローカルアクセスを許可していません。" },
        { 2004, "2004:SPXがインストールされていません。" },
        { 2005, "2005:不正なバージョンのSPXがインストールされています。" },
        { 2006, "2006:使用可能なSPX接続がありません。" },
        { 2007, "2007:ポインタパラメータが不正です。" },
        { 2008, "2008:ルータがエンジンを見つけられません。" },
        { 2009, "2009:MicroKernelルータコンポーネントをロードできません。" },
        { 2010, "2010:サンクできません。\nWin32 MicroKernelルータが見つからないか、\nまたは互換性がありません。" },
        { 2011, "2011:BtrieveリクエスタのリソースDLLがロードされていません。" },
        { 2012, "2012:Btrieveリクエスタでオペレーティングシステムエラーが発生しました。" },
        { 2300, "2300:これ以上のデータベース名は定義されていません。" },
        { 2301, "2301:データベース名が不正です。" },
        { 2302, "2302:バッファ長が不正です。" },
        { 2303, "2303:データベース名は一意である必要があります。\n指定された名前はすでに存在します。" },
        { 2304, "2304:データベースタイプが不正です。" },
        { 2305, "2305:データ辞書またはデータファイルのロケーションに\n指定されたパスが不正です。" },
        { 2306, "2306:DBNAMES.CFGを更新できませんでした。" },
        { 2307, "2307:DBNAMES.CFGファイルをオープンできません。" },
        { 2308, "2308:指定されたRIフラグが不正です。" },
        { 2309, "2309:データベースは使用中です。" },
        { 2312, "2312:バウンドデータベースはデータファイルを共有できません。" },
        { 2313, "2313:バウンドデータベースはデータ辞書ファイルを共有できません。" },
        { 2314, "2314:DBNAMES.CFGファイルを作成できません。" },
        { 2316, "2316:バウンドデータベース用のDDFファイルを作成できません。" },
        { 2324, "2324:データ辞書ファイルがバインドされていません。" },
        { 2325, "2325:データ辞書ファイルはすでにバインドされています。" },
        { 2326, "2326:データ辞書ファイルがバインドされていますが、\nバインドする必要はありません。" },
        { 2329, "2329:テーブルのデータファイルがバインドされていません。" },
        { 2330, "2330:テーブルのデータファイルがバインドされていますが、\nバインドする必要はありません。" },
        { 2331, "2331:データ辞書のロケーションの変更と名前の変更を\n同時に行うことは出来ません。" },
        { 2332, "2332:データベースのバインドと名前の変更を\n同時に行うことは出来ません。" },
        { 2333, "2333:データベースのアンバインドと名前の変更を\n同時に行うことは出来ません。" },
        { 2334, "2334:データ辞書の作成と名前の変更を\n同時に行うことは出来ません。" },
        { 2335, "2335:データのロケーションの変更と名前の変更を\n同時に行うことは出来ません。" },
        { 2336, "2336:データ辞書のロケーションの変更と\nデータベースのバインドを同時に行うことは出来ません。" },
        { 2337, "2337:データ辞書のロケーションの変更と\nデータベースのアンバインドを同時に行うことは出来ません。" },
        { 2338, "2338:データ辞書のロケーションの変更と\nデータ辞書の作成を同時に行うことは出来ません。" },
        { 2339, "2339:データ辞書の作成とデータベースのバインドを\n同時に行うことは出来ません。" },
        { 2340, "2340:データ辞書の作成とデータベースのアンバインドを\n同時に行うことは出来ません。" },
        { 2341, "2341:データベースのバインドとデータのロケーションの変更を\n同時に行うことは出来ません。" },
        { 2342, "2342:データベースのアンバインドとデータのロケーションの変更を\n同時に行うことは出来ません。" },
        { 2343, "2343:名前付きデータベースの一般エラーが発生しました。" },
        { 2900, "2900:Inscribeインタプリタを正しく初期化できませんでした。" },
        { 2901, "2901:Inscribeインタプリタを正しく終了できませんでした。" },
        { 2902, "2902:Inscribeインタプリタで内部スレッドの作成に失敗しました。" },
        { 2903, "2903:Inscribeインタプリタで内部スレッドの開放に失敗しました。" },
        { 2904, "2904:Inscribeプロシージャを含むモジュールのロードに失敗しました。" },
        { 2905, "2905:Inscribeプロシージャを含むモジュールのアンロードに失敗しました。" },
        { 2906, "2906:Inscribeプロシージャの実行が要求されましたが、\n指定された名前のプロシージャが見つかりません。" },
        { 2907, "2907:Inscribeプロシージャの実行に失敗しました。" },
        { 2908, "2908:Inscribeプロシージャに渡された引数の型または数が、\nそのプロシージャに定義されているパラメータの型または数と一致しません。" },
        { 2909, "2909:Inscribeプロシージャに渡す引数ベクタの\nビルド中にエラーが発生しました。" },
        { 2910, "2910:Inscribeプロシージャから返された引数ベクタから\n値を抽出中にエラーが発生しました。" },
        { 2911, "2911:Inscribeインタプリタのロードに失敗しました。" },
        { 2912, "2912:Inscribeインタフェースで、Inscribeインタプリタの\n実行特性を指定する内部インスタンスフラグの設定中にエラーが発生しました。" },
        { 2913, "2913:Inscribeを実行するのに必要な\n使用可能メモリが不足しています。" },
        { 2915, "2915:EPLoginインタフェースへの引数として指定された\nデータベースは、有効なデータベースではありません。" },
        { 2916, "2916:InscribeセッションIDが不正です。" },
        { 2917, "2917:Inscribeの初期化時に呼び出し側が指定した認証と、\nInscribeの終了時に指定した認証が一致しません。" },
        { 2918, "2918:EPCallbackでコールバック関数の逆レジスタ中に\nエラーが発生したか、またはEPCallでInscribeインタプリタが\n使用するコールバック関数の指定中に\nエラーが発生しました。" },
        { 2919, "2919:同一のInscribeログインIDでログイン中に、\n先に実行したInscribeプロシージャが完了する前に\n別のInscribeプロシージャを実行しようとしました。" },
        { 2920, "2920:Inscribe Interfaceのインタフェース関数を呼び出そうとしましたが、\n現在の環境ではInscribeは無理です。" },
        { 2921, "2921:Inscribeエンジンで、Inscribeモジュールの読み取り中にエラーが発生しました。" },
        { 2922, "2922:Inscribeエンジンで、Inscribeモジュールの処理中に\n重複するプロシージャ名が見つかりました。" },
        { 3000, "3000:MicroKernelルータでメモリ割り当てエラーが発生しました。" },
        { 3001, "3001:MicroKernelルータに対してローカルアクセスは使用できません。" },
        { 3002, "3002:MicroKernelルータのリソースDLLが使用できません。" },
        { 3003, "3003:MicroKernelルータが互換性のないネットワークコンポーネントを検出しました。" },
        { 3004, "3004:MicroKernelがMicroKernelルータに応答していません。" },
        { 3005, "3005:MicroKernelルータでOSエラーが発生しました。" },
        { 3006, "3006:MicroKernelルータが不正なセッションを検出しました。" },
        { 3008, "3008:MicroKernelルータに対して無効な設定です。" },
        { 3009, "3009:NETinterface.DLLがロードされていません。" },
        { 3010, "3010:NetWare API DLLがロードされていません。" },
        { 3011, "3011:サンクできません。\nWin32 MicroKernelルータが見つからないか、\nまたは互換性がありません。" },
        { 3012, "3012:ローカルエンジンがMicroKernelルータにアクセスできません。" },
        { 3013, "3013:ネットワーキングコンポーネントがロードされていないため、\nリモートエンジンがMicroKernelルータにアクセスできません。" },
        { 3014, "3014:MicroKernelルータがエンジンを見つけられません。" },
        { 3015, "3015:MicroKernelルータで初期化エラーが発生しました。" },
        { 3016, "3016:MicroKernelルータで内部エラーが発生しました。" },
        { 3017, "3017:ローカルエンジンのデータバッファが小さすぎます。" },
        { 3018, "3018:ファイルはすでにクローズしています。" },
        { 3019, "3019:MicroKernelルータでセマフォエラーが発生しました。" },
        { 3020, "3020:MicroKernelのロード中にエラーが発生しました。" },
        { 3021, "3021:MicroKernelルータが不正にフォーマットされた\nデータパケットを受信しました。" },
        { 3022, "3022:指定されたデータバッファ長はデータパケットとしては長すぎるため、\nMicroKernelルータがリモートエンジンにリクエストを送信できませんでした。" },
        { 3023, "3023:MicroKernelルータのタスクテーブルがいっぱいです。" },
        { 3025, "3025:IDSクライアントリクエスタをロードできません。" },
        { 3026, "3026:互換性のないIDSクライアントリクエスタです。" },
        { 3027, "3027:IDSターゲットサーバへの接続に失敗しました。" },
        { 3028, "3028:IDSターゲットサーバへのログインに失敗しました。" },
        { 3029, "3029:IDSは使用できません。" },
        { 3030, "3030:リモートアクセスは使用できません。" },
        { 3103, "3103:Pervasiveネットワークサービスレイヤで\nサーバ名が見つかりませんでした。" },
        { 3104, "3104:Pervasiveネットワークサービスレイヤで\nパーミッションエラーが発生しました。" },
        { 3105, "3105:Pervasiveネットワークサービスレイヤに\n使用できる転送プロトコルがありません。" },
        { 3106, "3106:Pervasiveネットワークサービスレイヤで\n接続障害が発生しました。" },
        { 3107, "3107:Pervasiveネットワークサービスレイヤで\nメモリ不足が発生しました。" },
        { 3108, "3108:Pervasiveネットワークサービスレイヤが\n不正なセッションを検出しました。" },
        { 3110, "3110:ターゲットサーバへの送信中にエラーが発生しました。" },
        { 3112, "3112:ターゲットサーバからデータを受信中にエラーが発生しました。" },
        { 3114, "3114:Pervasiveネットワークサービスレイヤの\nルーティングテーブルがいっぱいです。" },
        { 3115, "3115:Pervasiveネットワークサービスレイヤで\n転送障害が発生しました。" },
        { 3119, "3119:指定されたファイル名は不正です。" },
        { 3125, "3125:Pervasiveネットワークサービスレイヤが、\n" +
                                     "Novellディレクトリサービス名をNetWareサーバ名に変換できませんでした。" },
        { 3126, "3126:Pervasiveネットワークサービスレイヤで、\n指定されたファイル名のパスが有効ではありません。" },
        { 3127, "3127:IDSターゲットサーバへの送信中に障害が発生しました。" },
        { 3128, "3128:IDSターゲットサーバからの受信中に障害が発生しました。" },
        { 8001, "8001:サービスDLLで、メモリ割当て中にエラーが発生しました。" },
        { 8002, "8002:コンポーネントID文字列が見つかりませんでした。" },
        { 8003, "8003:サンクパスがサービスDLLにアクセスできません。" },
        { 8005, "8005:インタフェースが初期化されていません。" },
        { 8006, "8006:指定されたコンポーネントが見つかりませんでした。" },
        { 8007, "8007:Win32バージョン情報の取得エラーです。" },
        { 8008, "8008:コンポーネントIDの情報が正しくありません。" },
        { 8009, "8009:コンポーネントIDに必要な情報がありません。" },
        { 8010, "8010:コンポーネントIDを取得するためのファイルを\nオープン中にエラーが発生しました。" },
        { 8012, "8012:バインド規則に必要な情報が見つかりません。" },
        { 8013, "8013:コンポーネント検索中にエラーが発生しました。" },
        { 8016, "8016:不正なインスタンスが指定されました。" },
        { 8017, "8017:不正なバージョン情報構造体です。" },
        { 8018, "8018:サービスDLLが項目を見つけられません。" },
        { 8019, "8019:ライブラリがインタフェースリクエストを受け付けません。" },
        { 8020, "8020:コンポーネントのロード中にエラーが発生しました。" },
        { 8022, "8022:コンポーネントが初期化されていません。" },
        { 8023, "8023:不正なファイル名がサービスDLLに渡されました。" },
        { 8024, "8024:不正な関数名です。" },
        { 8027, "8027:コンポーネントIDの中に必要な属性が見つかりません。" },
        { 8030, "8030:情報用のリターンバッファが小さすぎます。" },
        { 8032, "8032:コンポーネントIDが不正です。" },
        { 8035, "8035:NetWareプラットフォームに対して無効なインターフェースです。" },
        { 8039, "8039:不正なオペレーティングシステムハンドルが指定されました。" },
        { 8040, "8040:コンポーネントIDに関するCRCチェックに失敗しました。" },
        { 8500, "8500:Smart Componentsの初期化中にエラーが発生しました。" },
        { 8502, "8502:W3UPIxyy.DLLの検索中にエラーが発生しました。" },
        { 8503, "8503:不正なW3UPIxyy.DLLが見つかりました。" },
        { 8504, "8504:システムセマフォの作成中にエラーが発生しました。" },
        { 8505, "8505:ワークステーションエンジンとのセッションを確立中に\n初期化エラーが発生しました。" },
        { 8506, "8506:MicroKernelロード中に致命的なエラーが発生しました。" },
        { 8507, "8507:有効なデータベースユーティリティセッションが見つかりませんでした。" },
        { 8508, "8508:Btrieveアクセスを開始しようとしたときにエラーが発生しました。" },
        { 8509, "8509:MicroKernelの初期化中にタイムアウトになりました。" },
        { 8510, "8510:MKDEロード中に致命的なエラーが発生しました。" },
        { 8511, "8511:SQLアクセスを開始しようとしたときにエラーが発生しました。" },
        { 8512, "8512:MKDEの初期化中にタイムアウトになりました。" },
        { 8513, "8513:Btrieveアクセスを停止しようとしたときにエラーが発生しました。" },
        { 8514, "8514:MicroKernelのアンロード中にエラーが発生しました。" },
        { 8515, "8515:SQLアクセスを停止しようとしたときにエラーが発生しました。" },
        { 8516, "8516:MKDEのアンロード中にエラーが発生しました。" },
        { 8517, "8517:ワークステーションエンジンとのセッションを\nクローズ中にエラーが発生しました。" },
        { 8518, "8518:システムメモリの割当て中にエラーが発生しました。" },
        { 8590, "8590:Smart Components Managerを初期化中に\nデータベースマネージャでエラーが発生しました。" },
        { 8591, "8591:データベースマネージャはすでにロードされています。" },
        { 8592, "8592:データベースマネージャをロードするにはメモリが不十分です。" },
        { 8593, "8593:データベースマネージャがシステムスレッドを作成中に\nエラーが発生しました。" },
        { 8594, "8594:エンジンを再起動できません。" }
        };

        #endregion
        #region 高レベルオペレーションコード

        /// <summary>
        /// 操作対象となるレコードを取得する際のキーを指定するコードです。
        /// </summary>
        public enum DbKey
        {
            /// <summary>
            /// Values are zero-based while the names count from one, so casting the integer 4 gives
            /// KEY05, not KEY04. KEY01 at 0 is also default(DbKey), so a field of this type that is
            /// never assigned selects the first key.
            /// </summary>
            KEY01 = 0,
            KEY02 = 1,
            KEY03 = 2,
            KEY04 = 3,
            KEY05 = 4,
            KEY06 = 5,
            KEY07 = 6,
            KEY08 = 7,
            KEY09 = 8,
            /// <summary>
            /// KEY10 at 9 is the last member. Casting 10 or any higher integer still compiles and
            /// runs, but it yields an unnamed value, for which Enum.IsDefined returns false and
            /// ToString() returns only the digits.
            /// </summary>
            KEY10 = 9,
        }

        /// <summary>
        /// レコード取得で使用するオペレーションコードです。
        /// </summary>
        public enum Command
        {
            GetEqual = Operation.BO_GET_EQUAL,
            GetNext = Operation.BO_GET_NEXT,
        }

        /// <summary>
        /// オペレーションの結果コードです。
        /// </summary>
        public static class ErrorCode
        {
            /// <summary>
            /// 正常終了
            /// </summary>
            public const int SUCCESS = 0;
        }

        /// <summary>
        /// データベースを開く際のモードを指定するコードです。
        /// </summary>
        public enum OpenOperationCode
        {
            /// <summary>
            /// Normal is 0 and therefore also default(OpenOperationCode), so a field or parameter
            /// of this type that is never set acts as Normal.
            /// </summary>
            Normal = 0,
            /// <summary>
            /// The remaining modes count down by one from -1 to -4, so a test of value &lt; 0
            /// separates every one of them from Normal. They are single values, not bit flags:
            /// Accelerated | ReadOnly is -1 | -2, which gives -1, so OR-ing two modes yields only
            /// Accelerated.
            /// </summary>
            Accelerated = (-1),
            ReadOnly = (-2),
            Verify = (-3),
            /// <summary>
            /// Exclusive at -4 is the lowest value, and ReadOnly and Verify sit between it and
            /// Accelerated. Comparing two modes with &lt; or &gt; therefore only reflects
            /// declaration order, not any ranking between the modes.
            /// </summary>
            Exclusive = (-4),
        }

        /// <summary>
        /// BtrieveDALが実行する操作の種類です。
        /// </summary>
        public enum Operation
        {
            /// <summary>
            /// BO_OPEN is 0 and so is also default(Operation), which means an operation field that
            /// is never assigned reads as an open. From 0 up to 41 the codes rise by one with no
            /// gap.
            /// </summary>
            BO_OPEN = 0,
            /// <summary>
            /// BO_CLOSE through BO_DELETE take 1 to 4, directly after BO_OPEN, so the first five
            /// codes 0 to 4 are the open, close and three record-changing operations named here.
            /// </summary>
            BO_CLOSE = 1,
            BO_INSERT = 2,
            BO_UPDATE = 3,
            BO_DELETE = 4,
            /// <summary>
            /// BO_GET_EQUAL through BO_GET_LAST form the unbroken block 5 to 13, so a check of 5
            /// &lt;= code &lt;= 13 selects exactly these nine members and nothing else.
            /// </summary>
            BO_GET_EQUAL = 5,
            /// <summary>
            /// BO_GET_NEXT and BO_GET_PREVIOUS sit at 6 and 7, between BO_GET_EQUAL and the four
            /// comparison codes. Code that counts on the comparison codes following BO_GET_EQUAL
            /// directly would land on these two instead.
            /// </summary>
            BO_GET_NEXT = 6,
            BO_GET_PREVIOUS = 7,
            /// <summary>
            /// BO_GET_GT, BO_GET_GE, BO_GET_LT and BO_GET_LE take 8, 9, 10 and 11 in that order.
            /// Each GT/GE and LT/LE pair differs by one, and the LT pair is the GT pair plus two.
            /// </summary>
            BO_GET_GT = 8,
            BO_GET_GE = 9,
            BO_GET_LT = 10,
            BO_GET_LE = 11,
            /// <summary>
            /// BO_GET_FIRST at 12 and BO_GET_LAST at 13 close the block that starts with
            /// BO_GET_EQUAL at 5.
            /// </summary>
            BO_GET_FIRST = 12,
            BO_GET_LAST = 13,
            /// <summary>
            /// BO_CREATE through BO_GET_DIR fill 14 to 18, with BO_SET_DIR at 17 directly below
            /// BO_GET_DIR at 18.
            /// </summary>
            BO_CREATE = 14,
            BO_STAT = 15,
            BO_EXTEND = 16,
            BO_SET_DIR = 17,
            BO_GET_DIR = 18,
            /// <summary>
            /// BO_BEGIN_TRAN is 19, and its partners BO_END_TRAN and BO_ABORT_TRAN follow at 20 and
            /// 21. In the source they appear after the concurrent variant, not in value order.
            /// </summary>
            BO_BEGIN_TRAN = 19,
            /// <summary>
            /// 1019 is BO_BEGIN_TRAN (19) plus 1000, and it is the only member above 65. A switch
            /// or equality test that checks for 19 alone will not match it, and a range check over
            /// 0 to 65 will reject it, so both begin codes need to be handled wherever transaction
            /// starts are recognised.
            /// </summary>
            BO_BEGIN_TRAN_CONCURRENT = 1019,
            /// <summary>
            /// BO_END_TRAN at 20 and BO_ABORT_TRAN at 21 pair with either begin code. Message 39 in
            /// ErrorMessage states that one of them used without a preceding begin is an error.
            /// </summary>
            BO_END_TRAN = 20,
            BO_ABORT_TRAN = 21,
            /// <summary>
            /// BO_GET_POSITION at 22 and BO_GET_DIRECT at 23 sit next to each other, directly after
            /// the transaction codes.
            /// </summary>
            BO_GET_POSITION = 22,
            BO_GET_DIRECT = 23,
            /// <summary>
            /// BO_STEP_NEXT is 24, while BO_STEP_FIRST, BO_STEP_LAST and BO_STEP_PREVIOUS are 33,
            /// 34 and 35. The step family is therefore split in two, and no single range check
            /// covers all four.
            /// </summary>
            BO_STEP_NEXT = 24,
            /// <summary>
            /// BO_STOP through BO_DROP_INDEX continue from 25 to 32 without a gap, and the owner
            /// pair BO_SET_OWNER and BO_CLEAR_OWNER sits at 29 and 30.
            /// </summary>
            BO_STOP = 25,
            BO_VERSION = 26,
            BO_UNLOCK = 27,
            BO_RESET = 28,
            BO_SET_OWNER = 29,
            BO_CLEAR_OWNER = 30,
            BO_BUILD_INDEX = 31,
            BO_DROP_INDEX = 32,
            /// <summary>
            /// 33 to 35 hold the remaining step codes, so code that tests for step operations must
            /// include 24 as well as this block.
            /// </summary>
            BO_STEP_FIRST = 33,
            BO_STEP_LAST = 34,
            BO_STEP_PREVIOUS = 35,
            /// <summary>
            /// BO_GET_NEXT_EXTENDED through BO_STEP_PREVIOUS_EXT take 36 to 39. In each pair the
            /// next variant is even and the previous variant is odd.
            /// </summary>
            BO_GET_NEXT_EXTENDED = 36,
            BO_GET_PREV_EXTENDED = 37,
            BO_STEP_NEXT_EXT = 38,
            BO_STEP_PREVIOUS_EXT = 39,
            /// <summary>
            /// BO_EXT_INSERT at 40 and BO_CONTINUOUS at 41 end the unbroken run that began at 0.
            /// Message 63 in ErrorMessage refers to the data buffer of the INSERT EXTENDED
            /// operation.
            /// </summary>
            BO_EXT_INSERT = 40,
            BO_CONTINUOUS = 41,
            /// <summary>
            /// The codes jump from 41 to 44, so 42 and 43 have no member. Casting either one to
            /// Operation gives an unnamed value, and Enum.IsDefined returns false for it.
            /// </summary>
            BO_SEEK_PERCENT = 44,
            BO_GET_PERCENT = 45,
            /// <summary>
            /// BO_CHUNK_UPDATE at 53 and BO_EXTENDED_STAT at 65 stand alone after BO_GET_PERCENT at
            /// 45. Every other value between 46 and 65 is unnamed.
            /// </summary>
            BO_CHUNK_UPDATE = 53,
            BO_EXTENDED_STAT = 65,
        }

        #endregion

        #region ステータスコード

        /// <summary>
        /// ステータスコードです。
        /// </summary>
        public enum Status
        {
            /// <summary>
            /// A status cast to Int32 is the dictionary key, so (Int32)Status.BS_KEYNOT is 4 and
            /// ErrorMessage[4] returns the key-not-found text. BS_OK at 0 has no entry: the
            /// Dictionary indexer throws KeyNotFoundException for it and TryGetValue returns false,
            /// so success has to be handled before any message lookup. BS_OK is also
            /// default(Status).
            /// </summary>
            BS_OK = 0,
            /// <summary>
            /// From BS_INVOPERAT at 1 to BS_EXTENDIOERR at 32, the values run without a gap, and
            /// each one has a dictionary entry with the same number.
            /// </summary>
            BS_INVOPERAT = 1,
            BS_IOERR = 2,
            BS_NOOPEN = 3,
            BS_KEYNOT = 4,
            /// <summary>
            /// BS_DUPLKEY at 5 matches message 5, which tells the user that a record already
            /// registered was inserted again.
            /// </summary>
            BS_DUPLKEY = 5,
            BS_INVKEYNO  = 6,
            BS_DIFKEYNO  = 7,
            BS_INVPOSITION  = 8,
            /// <summary>
            /// BS_EOF at 9 matches message 9. Like every nonzero status it has its own dictionary
            /// entry, so it reads as an error message if shown without a separate check.
            /// </summary>
            BS_EOF  = 9,
            BS_MODUFIERR  = 10,
            BS_INVFILENAME  = 11,
            BS_FILENOFOUND  = 12,
            BS_EXTENSIONERR  = 13,
            BS_PREOPENERR   = 14,
            BS_PREIMAGEERR  = 15,
            BS_EXPANSIONERR = 16,
            BS_CLOSEERR = 17,
            BS_DISKFULL = 18,
            BS_UNRECOVERERR = 19,
            /// <summary>
            /// BS_MANAGERINACT at 20 matches message 20, which is the only message in this range
            /// that asks the user to check the network connection.
            /// </summary>
            BS_MANAGERINACT  = 20,
            BS_KEYBUFERR = 21,
            BS_DATABUFERR = 22,
            BS_POSITIONBLK  = 23,
            BS_PAGE = 24,
            BS_CREATEIOERR = 25,
            BS_KEYNUMERR = 26,
            BS_KEYPOSERR  = 27,
            BS_RECRENERR  = 28,
            BS_KEYREN  = 29,
            BS_FILENAME = 30,
            BS_EXTENDERR = 31,
            BS_EXTENDIOERR  = 32,
            /// <summary>
            /// The list skips 33, even though ErrorMessage has an entry for 33. Casting 33 to
            /// Status gives an unnamed value whose ToString() is "33", but the message lookup still
            /// works because it needs only the integer.
            /// </summary>
            BS_EXTENDNAME  = 34,
            /// <summary>
            /// BS_DIRERR at 35 matches message 35, which tells the user that the folder given as
            /// the database may not exist.
            /// </summary>
            BS_DIRERR  = 35,
            BS_TRANERR  = 36,
            BS_BEGINTRANERR  = 37,
            BS_TRANCNTFILE  = 38,
            /// <summary>
            /// BS_ENDABORTERR at 39 is the status paired with the ordering rule for BO_END_TRAN and
            /// BO_ABORT_TRAN, which require a BO_BEGIN_TRAN first.
            /// </summary>
            BS_ENDABORTERR  = 39,
            BS_TRANMAX  = 40,
            BS_OPERATNOT = 41,
            BS_ACCELERATED  = 42,
            BS_INVRECADR = 43,
            BS_NULLKEYPATH  = 44,
            BS_KEYFLAGSNOT = 45,
            BS_ACCESSDENIED = 46,
            BS_MAXOPENFILE  = 47,
            BS_INVALTSEQ  = 48,
            BS_KEYTYPEERR  = 49,
            BS_OWNERSET  = 50,
            BS_INVOWNER  = 51,
            BS_WRITINGCACHE  = 52,
            BS_INVINTERFACE  = 53,
            BS_VARIABLEPAGE  = 54,
            BS_AUTOINCREMENT  = 55,
            BS_INDEX  = 56,
            BS_EXMENERR  = 57,
            BS_COMPBUFSHORT  = 58,
            BS_ALREADYEXISTS  = 59,
            /// <summary>
            /// BS_REJECTREACH through BS_FILEDOFFSET keep the numbering unbroken from 60 to 65,
            /// each still matching the dictionary entry with the same number.
            /// </summary>
            BS_REJECTREACH  = 60,
            BS_WORKSPSMALL  = 61,
            BS_INVDESCRIPTOR  = 62,
            BS_INVINSERTBUF  = 63,
            BS_FILTERLIMIT  = 64,
            BS_FILEDOFFSET  = 65,
            /// <summary>
            /// After BS_FILEDOFFSET at 65 the values jump to 74. Codes 66 to 69 and 71 to 73 have
            /// messages but no member here, and 70 has neither.
            /// </summary>
            BS_TRANABORT  = 74,
            BS_ROUTINGSMALL  = 75,
            BS_SERVERSMALL  = 76,
            /// <summary>
            /// 77 and 78 are consecutive, and 79 is skipped. Message 79 exists in the dictionary,
            /// so a lookup by integer finds it, but no Status member names it.
            /// </summary>
            BS_WAITLOCK  = 77,
            BS_DEADLOCK  = 78,
            /// <summary>
            /// BS_CONFLICT at 80 resumes the run, and from here to BS_MODEERR at 88 every number
            /// has both a member and a message.
            /// </summary>
            BS_CONFLICT  = 80,
            BS_LOCKERR = 81,
            BS_LOSTPOSITION  = 82,
            BS_OUTSIDETRAN  = 83,
            BS_RECORDINUSE  = 84,
            BS_FILEINUSE  = 85,
            BS_FILEFULL  = 86,
            BS_HANDLEFULL  = 87,
            BS_MODEERR  = 88,
            /// <summary>
            /// The list skips 89, which has a message, and continues at 90 with BS_REDIRECTFULL.
            /// </summary>
            BS_REDIRECTFULL  = 90,
            BS_SERVERERR  = 91,
            BS_TRANTBLFULL  = 92,
            BS_LOCKTYPE  = 93,
            BS_PERMISSION  = 94,
            /// <summary>
            /// BS_SESSIONERR at 95 matches message 95, which tells the user that the network may
            /// have been cut.
            /// </summary>
            BS_SESSIONERR  = 95,
            BS_COMMUNICATE  = 96,
            BS_MESSAGESMALL  = 97,
            /// <summary>
            /// BS_INTERNALTRAN at 98 is the highest member. Codes from 99 up, including the
            /// four-digit groups starting at 1001, 2000, 3000 and 8001, exist only as ErrorMessage
            /// keys, so handling them means working with the raw Int32, and
            /// Enum.IsDefined(typeof(Status), 99) is false.
            /// </summary>
            BS_INTERNALTRAN = 98,
        }
    }

    #endregion
}
