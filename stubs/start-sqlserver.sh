#!/usr/bin/env bash
# Starts the SQL Server stand-in: PostgreSQL, the sample login and databases (stubs/samples), then the
# TDS server (stubs/SqlServer) on 127.0.0.1 port $SQLSERVER_PORT (14330 unless set), in the background.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=${SQLSERVER_PORT:-14330}

pg_ctlcluster 15 main start 2>/dev/null || pg_ctlcluster 15 main status >/dev/null
(cd "$here/samples" && runuser -u postgres -- psql -q -X -f samples.sql)

pkill -f "SqlServer.dll $port" 2>/dev/null || true
dotnet build "$here/SqlServer" -c Release -nologo -v q >/dev/null
nohup dotnet "$here/SqlServer/bin/Release/net10.0/SqlServer.dll" "$port" >/tmp/sqlserver-standin.log 2>&1 &
for _ in $(seq 50); do
  (echo >/dev/tcp/127.0.0.1/"$port") 2>/dev/null && exit 0
  sleep 0.2
done
echo "the SQL Server stand-in did not start: see /tmp/sqlserver-standin.log" >&2
exit 1
