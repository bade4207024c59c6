#!/usr/bin/env bash
# Starts or stops the services the programs and the tests need, all on 127.0.0.1:
#   the SQL Server stand-in (stubs/SqlServer) and the web service (001) in its host.
# Usage: scripts/services.sh start|stop
set -u
cd "$(dirname "$0")/.."
case "${1:-}" in
  start) ;;
  stop) ;;
  *) echo "usage: $0 start|stop"; exit 2 ;;
esac
