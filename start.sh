#!/usr/bin/env bash
# Sets up the database, builds the policy service and runs it until it is stopped.
set -euo pipefail
cd "$(dirname "$0")"
bash db/setup.sh
dotnet build 001_WcfTest
exec mono 001_WcfTest/bin/Debug/net48/WcfTest.exe
