#!/bin/bash
# テスト: ビルド、実行の準備、xunit（Mono、ダイアログは Xvfb 上）
set -e
cd "$(dirname "$0")/.."
./build.sh
bash scripts/prepare.sh
dotnet build tests/MailSuite.Tests/MailSuite.Tests.csproj -nologo -v q
xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe \
    tests/MailSuite.Tests/bin/MailSuite.Tests.dll
