#!/usr/bin/env bash
# Starts the app: the backend (stubs/Backend) on 127.0.0.1:5003, then the phone (stubs/Device)
# with the app pointed at it; the backend stops when the phone does. Extra arguments go to the
# phone (e.g. --data DIR to keep the app's data between runs).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/Backend/Backend.csproj -v q -nologo >/dev/null
dotnet build stubs/Device/Device.csproj -v q -nologo >/dev/null
log="${TMPDIR:-/tmp}/soltalix-backend.log"
dotnet stubs/Backend/bin/Debug/net10.0/Backend.dll --port 5003 >"$log" 2>&1 &
backend=$!
trap 'kill $backend 2>/dev/null' EXIT
until (echo >/dev/tcp/127.0.0.1/5003) 2>/dev/null; do
    kill -0 $backend 2>/dev/null || { cat "$log"; exit 1; }
    sleep 0.2
done
dotnet stubs/Device/bin/Debug/net10.0/Device.dll --api http://127.0.0.1:5003/api/ "$@"
