#!/usr/bin/env bash
# Builds the program and its tests, and runs the tests under Mono inside xvfb-run.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin
gcc -shared -fPIC -o bin/libmodemlines.so stubs/modemlines.c -ldl
dotnet build tests -v q -nologo
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
status=0
LD_PRELOAD="$PWD/bin/libmodemlines.so" timeout 600 xvfb-run -a \
    mono "$runner" tests/bin/Debug/net48/WLKBI2CS_Configuration.Tests.dll -noshadow | tee bin/test.log || status=$?
# The closing line in the form 'N passed, N failed'.
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' bin/test.log |
    tail -n 1 | { read -r total errors failed skipped; echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"; }
exit $status
