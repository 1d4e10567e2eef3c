#!/usr/bin/env bash
# Installs what is missing (Debian's Mono, Xvfb and the tools the tests use; NuGet packages by
# restore), builds every project of Ixledor.sln and runs all tests under Mono and Xvfb.
set -eu
cd "$(dirname "$0")"
missing=""
for package in mono-devel xvfb xauth trayer xdotool gcc; do
    dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
    sudo=""; [ "$(id -u)" = 0 ] || sudo=sudo
    $sudo apt-get update -qq
    DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -qq --no-install-recommends $missing
fi
dotnet build Ixledor.sln -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
export MONO_IOMAP=all
run_tests() {
    xvfb-run -a -s "-screen 0 1024x768x24" timeout -s KILL 900 mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
        tests/bin/Debug/net48/Ixledor.Tests.dll -noappdomain -parallel none -verbose "$@"
}
# Mono 6.8 on arm64 was seen to die now and then with a native fault (SIGILL when a form first
# asks libgdiplus for its X drawable), and a run was seen to hang; a runner that died of a signal,
# or was killed after 15 minutes (a whole run takes about five), runs the tests again, up to
# three runs in all. Failed tests are not run again; -verbose shows which test a run stopped in.
for run in 1 2 3; do
    status=0
    run_tests "$@" || status=$?
    [ "$status" -ge 128 ] && [ "$run" -lt 3 ] || break
    echo "The test runner died of signal $((status - 128)); running the tests again."
    pkill -f "$(pwd)/.*/bin/" || true
    pkill -x trayer || true
    sleep 2
done
exit "$status"
