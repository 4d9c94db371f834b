#!/usr/bin/env bash
# Starts the app on the stand-in phone against the stand-in server: the server runs in the background
# on 127.0.0.1 until the host ends. Commands are read from the console (help lists them).
set -euo pipefail
cd "$(dirname "$0")"
port=${VELVOMEX_PORT:-5080}
dotnet build VelvoMex.sln -nologo -v q >&2
dotnet stubs/Server/bin/Debug/net10.0/VelvoMex.Server.dll --urls "http://127.0.0.1:$port" >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until curl -s -o /dev/null "http://127.0.0.1:$port/"; do sleep 0.3; done
export VELVOMEX_SERVER="http://127.0.0.1:$port"
export VELVOMEX_SETTINGS_FILE="${VELVOMEX_SETTINGS_FILE:-$HOME/.velvomex/settings.json}"
dotnet host/bin/Debug/net10.0/VelvoMex.Host.dll
