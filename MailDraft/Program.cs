/*
 * Creates a draft mail file from command-line options. Main reads the database folder from the
 * SendConfig singleton, prints help and stops when the raw arguments contain "/?", then rebuilds
 * the argument list from Environment.CommandLine with MailUtility.ParseCommandLine and the known
 * option prefixes. When the database folder exists, it points the LogFile singleton at
 * Mail\Log\Send below it and purges old logs before any mail work. The option values, with the
 * configured address and sender, go to MailUtility.SaveDraftEmlFile, which receives the database
 * folder whether or not that folder exists.
 */
using System;
using System.Linq;
using System.IO;

using MailSendConfig;

using Rise.MiviLia.Log;
using Rise.MiviLia.Mail;


namespace MailDraft
{
	/// <summary>
	/// メール下書き作成処理クラス
	/// 
	/// 引数は以下のとおり
	///    /TO:[MailTo] :: メールの送信先を指定します。複数の場合はカンマ(',')で区切ります。
	/// /SUBJECT:[Text] :: 送信するメールの件名を指定します。
	///    /BODY:[Text] :: 送信するメールの本文を指定します。
	/// </summary>
	class Program
	{
		private const string ENCODE_NAME = "ISO-2022-JP";

		private const string ARG_TO = "/TO:";
		private const string ARG_SUBJECT = "/SUBJECT:";
		private const string ARG_BODY = "/BODY:";
		private const string ARG_PATIENTID = "/PATIENTID:";
		private const string ARG_STAFFID = "/STAFFID:";
		private const string ARG_ITEMID = "/ITEMID:";

		private const string HELP_TEXT = "MAILSEND [オプション]\n" +
										"オプション:\n" +
										"       /TO:[MailTo] :: メールの送信先を指定します。\n" +
										"                       複数の場合はカンマ(',')で区切ります。\n" +
										"    /SUBJECT:[Text] :: 送信するメールの件名を指定します。\n" +
										"       /BODY:[Text] :: 送信するメールの本文を指定します。\n" +
										"  /PATIENTID:[Text] :: 患者IDを指定します。（履歴用）\n" +
										"    /STAFFID:[Text] :: スタッフIDを指定します。（履歴用）\n" +
										"     /ITEMID:[Text] :: 一意なIDを指定します。（リストコントロール更新用）\n";
		
		
		/// <summary>
		/// メール下書き作成処理
		/// </summary>
		/// <param name="args"></param>
		static void Main(string[] args)
		{
			// 暗号化メール送信設定情報を取得する。
            string databaseFolder = SendConfig.Instance.DatabaseFolder;

			// The help check runs on the arguments as the runtime split them, before they are
			// replaced by the parsed list.
			if( args.Contains("/?") )
			{
				Console.Write( HELP_TEXT );
				return;
			}
			
			// 引数のパース
			var argumentsNames = new[] { ARG_TO, ARG_SUBJECT, ARG_BODY, ARG_PATIENTID, ARG_STAFFID, ARG_ITEMID };
			// The args array is overwritten, so every later step sees only the parsed list; a null
			// or empty result ends the run with the err_arg_config exit code.
			args = MailUtility.ParseCommandLine( Environment.CommandLine, argumentsNames );

			//既定のコマンド引数以外には使用不可
			if (args == null || args.Count() == 0)
			{
				Console.Write("コマンドの構文が誤っています。");
				Environment.ExitCode = (int)MailUtility.eResult.err_arg_config;
				return;
			}

			//データベースフォルダ指定があればLogFileを起動
			if( !string.IsNullOrEmpty(databaseFolder) && Directory.Exists(databaseFolder) )
			{
				//保存先フォルダの指定
				string saveFolder = Path.Combine(databaseFolder, "Mail", "Log", "Send");
				if( !Directory.Exists(saveFolder) )
				{
					Directory.CreateDirectory(saveFolder);
				}
				LogFile.Instance.LogFolder = saveFolder;
				LogFile.Instance.LogExpire = 180;
				//古ファイルの削除
				LogFile.Instance.DeleteOldLog();
			}

			// 送信情報の読み込み
			string mailAddress = SendConfig.Instance.MailAddress;
			string sender = SendConfig.Instance.Sender;
			string mailTo = "";
			string mailSubject = "";
			string mailBody = "";
			string mailPatientid = "";
			string mailStaffid = "";
			string mailItemid = "";

			var comparison = StringComparison.CurrentCultureIgnoreCase;
			// Options match by case-insensitive prefix at position 0, so "/to:" works too; an
			// option given twice keeps its last value, and an option never given stays an empty
			// string.
			foreach (var arg in args)
			{
				if (arg.IndexOf(ARG_TO, comparison) == 0)
				{
					mailTo = arg.Substring(ARG_TO.Length);
				}
				if (arg.IndexOf(ARG_SUBJECT, comparison) == 0)
				{
					mailSubject = arg.Substring(ARG_SUBJECT.Length);
				}
				if (arg.IndexOf(ARG_BODY, comparison) == 0)
				{
					mailBody = arg.Substring(ARG_BODY.Length);
				}
				if (arg.IndexOf(ARG_PATIENTID, comparison) == 0)
				{
					mailPatientid = arg.Substring(ARG_PATIENTID.Length);
				}
				if (arg.IndexOf(ARG_STAFFID, comparison) == 0)
				{
					mailStaffid = arg.Substring(ARG_STAFFID.Length);
				}
				if (arg.IndexOf(ARG_ITEMID, comparison) == 0)
				{
					mailItemid = arg.Substring(ARG_ITEMID.Length);
				}
			}

			MailUtility.SaveDraftEmlFile(databaseFolder, mailAddress, sender, mailTo, mailSubject, mailBody, mailPatientid, mailStaffid, mailItemid);
		}
	}
}
