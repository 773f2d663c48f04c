#!/usr/bin/env bash
# Starts one program from bin/ (build it first with ./build-and-test.sh):
#   ./start.sh service   the relay under mono-service; stop it with: kill $(cat bin/service.lock)
#   ./start.sh console   the configuration console (on an Xvfb display when DISPLAY is not set)
#   ./start.sh reports   the report manager (likewise)
set -euo pipefail
cd "$(dirname "$0")/bin"
export MONO_IOMAP=all
# The service writes its errors here, one file an entry.
export MONO_EVENTLOG_TYPE="local:$PWD/eventlog"
# The host's part: Windows always has this registry key, Mono's emulated registry does not.
csharp -e 'Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\EventLog").Close();'
gui() { if [ -n "${DISPLAY:-}" ]; then mono "$@"; else xvfb-run -a mono "$@"; fi; }
case "${1:-}" in
    service) mono-service -l:"$PWD/service.lock" -d:"$PWD" MireRex.SMTPRedirect.Service.exe ;;
    console) gui MireRex.SMTPRedirect.Console.exe ;;
    reports) gui MireRex.SMTPRedirect.ResportManager.exe ;;
    *) echo "usage: $0 service|console|reports" >&2; exit 2 ;;
esac
