#!/usr/bin/env bash
# Starts or stops the SQL Server stand-in (stubs/SqlServer) on 127.0.0.1, port $SQLSTANDIN_PORT (default 1433).
# It loads stubs/SqlServer/seed.sql and stubs/SqlServer/procs/*.sql into a fresh database at every start.
# Usage: scripts/sqlserver.sh start|stop
set -u
cd "$(dirname "$0")/.."
PORT="${SQLSTANDIN_PORT:-1433}"
RUN=run/sqlserver
DLL=stubs/SqlServer/bin/Release/net10.0/SqlServerStandIn.dll
mkdir -p "$RUN"
case "${1:-}" in
  start)
    [ -f "$DLL" ] || dotnet build stubs/SqlServer/SqlServerStandIn.csproj -c Release >/dev/null || exit 1
    nohup dotnet "$DLL" --port "$PORT" --dir stubs/SqlServer > "$RUN/standin.log" 2>&1 < /dev/null &
    echo $! > "$RUN/pid"
    for _ in $(seq 1 120); do
      grep -q "listening" "$RUN/standin.log" 2>/dev/null && { echo "SQL Server stand-in on 127.0.0.1:$PORT"; exit 0; }
      kill -0 "$(cat "$RUN/pid")" 2>/dev/null || break
      sleep 0.5
    done
    echo "SQL Server stand-in failed to start:"; cat "$RUN/standin.log"; exit 1
    ;;
  stop)
    if [ -f "$RUN/pid" ]; then
      pid=$(cat "$RUN/pid")
      kill "$pid" 2>/dev/null && for _ in $(seq 1 20); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
      rm -f "$RUN/pid"
    fi
    ;;
  *) echo "usage: $0 start|stop"; exit 2 ;;
esac
