#!/usr/bin/env bash
# Installs what the build needs, builds everything, runs all the tests against the stand-in meter
# and prints "N passed, N failed"; exits non-zero on a failure.
set -u
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v socat >/dev/null || ! command -v xvfb-run >/dev/null; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete socat xvfb xauth || exit 1
fi
dotnet build tests/Tests.csproj -v q -nologo || exit 1
rm -rf tests/TestResults
xvfb-run -a dotnet test tests/Tests.csproj --no-build -nologo --logger "trx;LogFileName=results.trx"
status=$?
python3 - tests/TestResults/results.trx <<'PY' || exit 1
import sys, xml.etree.ElementTree as ET
c = next(e for e in ET.parse(sys.argv[1]).iter() if e.tag.endswith("Counters"))
print("%s passed, %s failed" % (c.get("passed"), c.get("failed")))
PY
exit $status
