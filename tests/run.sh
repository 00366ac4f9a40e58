#!/usr/bin/env bash
# Builds the whole solution and runs every xunit test assembly under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/SampleDisc/make-disc.sh tests/disc
dotnet build ValdaRix.sln -nologo -v q -clp:ErrorsOnly
export MONO_IOMAP=all
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
status=0
# The viewer looks for dicomdir beside the entry program, so the runner starts from the disc.
cp "$(dirname "$runner")"/* tests/disc/
timeout 1800 xvfb-run -a mono tests/disc/xunit.console.exe tests/*/bin/Debug/net48/*.Tests.dll -parallel none -xml tests/results.xml || status=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
r = ET.parse('tests/results.xml').getroot()
t = sum(int(a.get('total')) for a in r.iter('assembly'))
f = sum(int(a.get('failed')) + int(a.get('errors', 0)) for a in r.iter('assembly'))
s = sum(int(a.get('skipped')) for a in r.iter('assembly'))
print(f'{t - f - s} passed, {f} failed, {s} skipped')
PY
exit $status
