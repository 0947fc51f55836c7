#!/bin/bash
# Builds the solution and runs the tests on a fresh test database (tvams_test); prints
# "tests: N passed, M failed" on a line of its own and exits non-zero when a test fails.
set -e
cd "$(dirname "$0")/.."
bash scripts/install.sh
bash db/setup.sh tvams_test --fresh
dotnet build TVAMS.sln -c Release -nologo -v q
RUNNER=$(find "$(dotnet nuget locals global-packages -l | sed 's/^[^:]*: *//')xunit.runner.console/2.9.3" -name xunit.console.exe -path '*net472*' | head -1)
RESULT=$(mktemp --suffix=.xml)
set +e
MONO_IOMAP=all xvfb-run -a mono "$RUNNER" tests/bin/Release/net48/TVAMS.Tests.dll -xml "$RESULT" "$@"
set -e
python3 - "$RESULT" <<'PY'
import sys, xml.etree.ElementTree as ET
t = ET.parse(sys.argv[1]).getroot().findall('assembly')
passed = sum(int(a.get('passed', 0)) for a in t); failed = sum(int(a.get('failed', 0)) + int(a.get('errors', 0)) for a in t)
print("tests: %d passed, %d failed" % (passed, failed))
sys.exit(1 if failed or not passed else 0)
PY
