#!/usr/bin/env bash
# Starts the policy service (which sets up the database), runs all tests against it, then stops it.
set -euo pipefail
cd "$(dirname "$0")"
log=$(mktemp)
bash start.sh > "$log" 2>&1 < /dev/null &
service=$!
trap 'kill $service 2>/dev/null || true; rm -f "$log"' EXIT
for i in $(seq 300); do
    grep -q "listening" "$log" && break
    kill -0 $service 2>/dev/null && [ $i -lt 300 ] || { cat "$log"; exit 1; }
    sleep 1
done
dotnet test Test
