#!/usr/bin/env bash
# Builds everything and runs the tests under Mono; Xvfb stands in for a display when none is set.
set -e
cd "$(dirname "$0")"
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a -s "-screen 0 1280x1024x24" "$0" "$@"
fi
dotnet build AgentManager.sln -nologo -v q
# The tests start the stand-ins; a runner that dies leaves them behind, so they are stopped here.
trap 'pkill -f "python3 -u stubs/" || true' EXIT
run() {
    MONO_IOMAP=all mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe \
        tests/AgentManager.Tests/bin/Debug/net48/AgentManager.Tests.dll -noshadow -parallel none "$@"
}
set +e
run "$@"
rc=$?
# Mono 6.8 can die by a signal under these tests (README.md). Such a death, and only that, is run
# once more.
if [ $rc -gt 128 ]; then
    echo "The Mono runtime died (signal $((rc - 128))); running the tests once more."
    pkill -f "python3 -u stubs/"
    run "$@"
    rc=$?
fi
exit $rc
