#!/usr/bin/env bash
# Starts or stops the services the programs and the tests need, all on 127.0.0.1:
#   the SQL Server stand-in (stubs/SqlServer) and the web service (001) in its host.
# Usage: scripts/services.sh start|stop
set -u
cd "$(dirname "$0")/.."

# The web service (001): nginx-light on 127.0.0.1:1428 in front of mono-fastcgi-server4.
web_service() { bash scripts/webservice.sh "$1"; }

# The SQL Server stand-in (stubs/SqlServer) on 127.0.0.1:1433 (SQLSTANDIN_PORT), started first.
sql_server() { bash scripts/sqlserver.sh "$1"; }

case "${1:-}" in
  start)
    sql_server start || exit 1
    web_service start || exit 1
    ;;
  stop)
    web_service stop
    sql_server stop
    ;;
  *) echo "usage: $0 start|stop"; exit 2 ;;
esac
