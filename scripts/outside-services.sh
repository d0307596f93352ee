#!/bin/sh
# Builds and starts the outside servers' stand-in (stubs/OutsideServices) on 127.0.0.1 (an earlier one is stopped first).
# Settings (environment): CDMS_STUBS_PORT (HTTP, default 8050), CDMS_SMTP_PORT (default 2525),
# CDMS_STUBS_DIR (where requests and mails are recorded, default /tmp/cdms-outside), CDMS_RUN_DIR (pid, log).
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN_DIR="${CDMS_RUN_DIR:-/tmp/cdms-run}"
mkdir -p "$RUN_DIR"
dotnet build "$ROOT/stubs/OutsideServices/OutsideServices.csproj" -v q -nologo
if [ -f "$RUN_DIR/outside.pid" ] && kill -0 "$(cat "$RUN_DIR/outside.pid")" 2>/dev/null; then
    kill "$(cat "$RUN_DIR/outside.pid")"; sleep 1
fi
nohup mono "$ROOT/stubs/OutsideServices/bin/Debug/OutsideServices.exe" >"$RUN_DIR/outside.log" 2>&1 &
echo $! >"$RUN_DIR/outside.pid"
sleep 1
