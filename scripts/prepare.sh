#!/bin/bash
# 実行の準備（root で実行、build.sh の後）:
#  ローカルのメールサーバーの起動、サンプル環境のデータベースファイルの作成（Btrieve の代替エンジン）、
#  .NET Framework 4 のレジストリ（代替）と MailReceive の受信設定（ReceiveConfig.Save）の書き込み
set -e
cd "$(dirname "$0")/.."
bash scripts/mailservers.sh start
Bin/btrcreate Database stubs/btrieve/tables/*.def
bash stubs/netfx-registry.sh
# ReceiveConfig の設定はコード自身の書き込み処理（ReceiveConfig.Save）でレジストリに保存する
MONO_PATH=Bin csharp -r:Bin/Rise.MiviLia.Mail.dll -e "
var c = Rise.MiviLia.Mail.ReceiveConfig.Instance;
c.DatabaseFolder = \"$PWD/Database\";
c.Sender = \"さくら動物病院\"; c.MailAddress = \"clinic@localhost\";
c.PopServer = \"127.0.0.1\"; c.PopPort = 1110; c.PopUserId = \"clinic@localhost\"; c.PopPassword = \"secret\";
c.ReceiveSpan = ${RECEIVE_SPAN:-10};
c.SmtpServer = \"127.0.0.1\"; c.SmtpPort = 2525;
c.Save();
print(\"ReceiveConfig saved\");"
