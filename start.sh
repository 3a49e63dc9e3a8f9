#!/usr/bin/env bash
# Builds FastDupeCheck, starts the SQL Server stand-in with its sample databases, points the Sage 300
# and update service stand-ins at their samples under stubs/ and runs the program on this display.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete >/dev/null
fi

bash stubs/start-sqlserver.sh
dotnet build FastDupeCheck -c Release -nologo -v q

export SAGE300_PROGRAMS=${SAGE300_PROGRAMS-$PWD/stubs/sage300/Programs}
export SAGE300_SHARED_DATA=${SAGE300_SHARED_DATA-$PWD/stubs/sage300/SharedData}
export UPDATE_SERVICE_URL=${UPDATE_SERVICE_URL-file://$PWD/stubs/updates/latest.txt}
export MONO_IOMAP=all
cd FastDupeCheck/bin/Release/net48
exec mono FastDupeCheck.exe
