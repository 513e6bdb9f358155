#!/usr/bin/env bash
# Sets up the database, builds the policy service and runs it until it is stopped.
set -euo pipefail
cd "$(dirname "$0")"
bash db/setup.sh
dotnet build WcfTest
exec mono WcfTest/bin/Debug/net48/WcfTest.exe
