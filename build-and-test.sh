#!/usr/bin/env bash
# Builds every part and the tests, then runs the tests under Mono (on an Xvfb display, for the forms).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build MireRexSMTPRedirect.slnx -nologo -v quiet
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
export MONO_IOMAP=all
export MONO_EVENTLOG_TYPE="local:$PWD/Tests/bin/eventlog"
# The host's part: Windows always has this registry key, Mono's emulated registry does not.
csharp -e 'Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\EventLog").Close();'
# The forms' display: an Xvfb of the tests' own, which prints its display number once it takes clients.
coproc XVFB { exec Xvfb -displayfd 1 -nolisten tcp; }
trap 'kill $XVFB_PID' EXIT
read -r display <&"${XVFB[0]}"
DISPLAY=":$display" mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    Tests/bin/Debug/net48/MireRex.Tests.dll -parallel none -noshadow "$@"
