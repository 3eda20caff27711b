#!/usr/bin/env bash
# Builds the program if needed and starts it, with the encoder stand-in (stubs/encoder.py) on
# /dev/ttyUSB0. Usage: bash start.sh [--state 13A201]   (the encoder's starting settings)
set -euo pipefail
cd "$(dirname "$0")"
exe=src/WLKBI2CS_Configuration/bin/Debug/net48/WLKBI2CS_Configuration.exe
if [ ! -f "$exe" ] || [ -n "$(find src -newer "$exe" -type f -print -quit)" ]; then
    dotnet build src/WLKBI2CS_Configuration -v q -nologo
fi
mkdir -p bin
gcc -shared -fPIC -o bin/libmodemlines.so stubs/modemlines.c -ldl

python3 stubs/encoder.py /dev/ttyUSB0 "$@" &
encoder=$!
trap 'kill $encoder 2>/dev/null; wait $encoder 2>/dev/null' EXIT
for _ in $(seq 50); do [ -e /dev/ttyUSB0 ] && break; sleep 0.1; done

display=()
[ -n "${DISPLAY:-}" ] || display=(xvfb-run -a)
LD_PRELOAD="$PWD/bin/libmodemlines.so" "${display[@]}" mono "$exe"
