#!/bin/bash
# テスト: ビルド、実行の準備、xunit（Mono、ダイアログは Xvfb 上）
set -e
cd "$(dirname "$0")/.."
./build.sh
bash scripts/prepare.sh
dotnet build tests/MailSuite.Tests/MailSuite.Tests.csproj -nologo -v q
# SendConfig は実行ファイルの親フォルダーの TrioV3.ini を読むため、xunit の実行ファイルをテストの bin に置く
cp -n ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/* tests/MailSuite.Tests/bin/
cp Bin/libw3btrv7.so tests/MailSuite.Tests/bin/
xvfb-run -a mono tests/MailSuite.Tests/bin/xunit.console.exe tests/MailSuite.Tests/bin/MailSuite.Tests.dll
