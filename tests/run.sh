#!/usr/bin/env bash
# Builds the whole solution and runs the NUnit tests under Mono; ends with "P passed, F failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build Sollenix.sln -nologo -v:q -clp:NoSummary || exit 1
# Native stand-ins (stubs/) for the core libraries the bindings load.
for lib in SollenixCore SollenixCoreTools SollenixNetApi iphlpapi; do gcc -shared -fPIC -o tests/bin/Debug/net48/lib$lib.so stubs/$lib/$lib.c || exit 1; done
ln -sf libSollenixCoreTools.so tests/bin/Debug/net48/libSollenixCoreTools64.so
# SQLite with the sqlite3_rekey of the encryption extension (System.Data.SQLite.dll.config maps e_sqlite3 to it).
gcc -shared -fPIC -o tests/bin/Debug/net48/libSqliteRekey.so stubs/SqliteRekey/SqliteRekey.c -Wl,--no-as-needed -l:libsqlite3.so.0 || exit 1
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/nunit.consolerunner/3.16.3/tools/nunit3-console.exe)
export MONO_IOMAP=all
out=$(mono "$runner" tests/bin/Debug/net48/Sollenix.Tests.dll --noheader --inprocess --work=tests/bin 2>&1); rc=$?
echo "$out" | grep -vE '^\s*$' | tail -40
line=$(echo "$out" | grep -E 'Test Count:' | tail -1)
passed=$(echo "$line" | sed -nE 's/.*Passed: ([0-9]+).*/\1/p'); failed=$(echo "$line" | sed -nE 's/.*Failed: ([0-9]+).*/\1/p')
echo "${passed:-0} passed, ${failed:-1} failed"
[ "$rc" -eq 0 ] && [ "${failed:-1}" -eq 0 ] && [ "${passed:-0}" -gt 0 ]
