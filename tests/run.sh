#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono in a virtual X display.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build BaseSchedulerControl.sln -c Release -nologo -v q
runner="$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)"
export MONO_IOMAP=all
# A zone away from UTC, so local calendar times taken as UTC show.
export TZ=Europe/Berlin
summary=tests/bin/xunit-summary.txt
set +e
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Release/net48/PELDEBEX.Library.BaseSchedulerControl.Tests.dll -parallel none -noappdomain -noshadow | tee "$summary"
rc=${PIPESTATUS[0]}
set -e
total=$(grep -oP 'Total: \K[0-9]+' "$summary" | tail -1)
failed=$(grep -oP 'Failed: \K[0-9]+' "$summary" | tail -1)
errors=$(grep -oP 'Errors: \K[0-9]+' "$summary" | tail -1)
echo "$(( ${total:-0} - ${failed:-0} )) passed, $(( ${failed:-0} + ${errors:-0} )) failed"
exit $rc
