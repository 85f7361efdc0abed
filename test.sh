#!/usr/bin/env bash
# Installs, builds, starts the stack on a fresh temporary data folder, runs the tests, stops the stack.
# Exits non-zero on any failure; the last line reads "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
./install.sh
dotnet build Enterprise.sln -nologo -clp:"ErrorsOnly;Summary"
export RUN_DIR; RUN_DIR=$(mktemp -d)
export DATA_DIR=$RUN_DIR/data
trap './start.sh stop; rm -rf "$RUN_DIR"' EXIT
./start.sh --background
set +e
MONO_IOMAP=all dotnet 002_AuthTest/bin/Debug/net10.0/AuthTest.dll "$@" 2>&1 | tee "$RUN_DIR/tests.log"
rc=${PIPESTATUS[0]}
set -e
failed=$(grep -oE 'failed: [0-9]+' "$RUN_DIR/tests.log" | tail -1 | grep -oE '[0-9]+' || echo 0)
passed=$(grep -oE 'succeeded: [0-9]+' "$RUN_DIR/tests.log" | tail -1 | grep -oE '[0-9]+' || echo 0)
if [ "$rc" -ne 0 ] && [ "$failed" -eq 0 ]; then
  echo "test.sh: the test runner exited with $rc" >&2; [ -s "$RUN_DIR/fastcgi.log" ] && tail -30 "$RUN_DIR/fastcgi.log"
fi
echo "$passed passed, $failed failed"
exit "$rc"
