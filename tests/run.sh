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
run_tests() {
    timeout -k 10 600 xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Release/net48/PELDEBEX.Library.BaseSchedulerControl.Tests.dll -parallel none -noappdomain -noshadow 2>&1 | tee "$summary"
    return ${PIPESTATUS[0]}
}
set +e
run_tests
rc=$?
# Mono's GDI+ library now and then aborts the runner natively (it then hangs until the timeout): such a run is tried once more.
if [ $rc -ge 124 ]; then
    echo "The test runner stopped abnormally (exit $rc); running the tests once more."
    run_tests
    rc=$?
fi
set -e
total=$(grep -oP 'Total: \K[0-9]+' "$summary" | tail -1)
failed=$(grep -oP 'Failed: \K[0-9]+' "$summary" | tail -1)
errors=$(grep -oP 'Errors: \K[0-9]+' "$summary" | tail -1)
echo "$(( ${total:-0} - ${failed:-0} )) passed, $(( ${failed:-0} + ${errors:-0} )) failed"
exit $rc
