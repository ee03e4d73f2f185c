#!/usr/bin/env bash
# Installs what the build needs, builds everything, runs all the tests against the stand-in meter
# and prints "N passed, N failed"; exits non-zero on a failure.
set -u
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v socat >/dev/null || ! command -v xvfb-run >/dev/null; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete socat xvfb xauth || exit 1
fi
gcc -shared -fPIC -o stubs/ptyshim.so stubs/ptyshim.c -ldl || exit 1
dotnet build stubs/Meter/Meter.csproj -v q -nologo || exit 1
dotnet build HeatMeter/example/Example.csproj -v q -nologo || exit 1
dotnet build tests/Tests.csproj -v q -nologo || exit 1
# the serial line: /dev/ttyUSB90 for the program, /tmp/meter for the stand-in meter
socat pty,raw,echo=0,link=/dev/ttyUSB90 pty,raw,echo=0,link=/tmp/meter & socat_pid=$!
sleep 1
export LD_PRELOAD=$PWD/stubs/ptyshim.so
mono stubs/Meter/bin/Debug/net48/Meter.exe /tmp/meter 12345678 4000:4 87654321 & meter_pid=$!
trap 'kill $meter_pid $socat_pid 2>/dev/null' EXIT
rm -rf tests/TestResults
xvfb-run -a dotnet test tests/Tests.csproj --no-build -nologo --logger "trx;LogFileName=results.trx"
status=$?
LD_PRELOAD= python3 - tests/TestResults/results.trx <<'PY' || exit 1
import sys, xml.etree.ElementTree as ET
c = next(e for e in ET.parse(sys.argv[1]).iter() if e.tag.endswith("Counters"))
print("%s passed, %s failed" % (c.get("passed"), c.get("failed")))
PY
exit $status
