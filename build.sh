#!/bin/bash
# 全パーツをビルドして Bin に出力し、Bin の隣にサンプル環境（TrioV3.ini と Database フォルダー）を作る
set -e
cd "$(dirname "$0")"
dotnet build MailSuite.slnx -nologo -v q
mkdir -p Database
cp -rn sample/Database/. Database/
printf '[Global]\r\nDATABASE=%s\r\n' "$PWD/Database" > TrioV3.ini
