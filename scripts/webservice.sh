#!/usr/bin/env bash
# Starts or stops the web service (001) in its host: nginx-light on 127.0.0.1:1428 (WEBSERVICE_PORT) in front of
# mono-fastcgi-server4 (127.0.0.1, port WEBSERVICE_FCGI_PORT, default 9428), virtual path /KSSmartService.
# Builds nothing: lays the site out from 001's Release build under run/web (git-ignored).
# Usage: scripts/webservice.sh start|stop
set -u
cd "$(dirname "$0")/.."
ROOT=$(pwd)
SITE="$ROOT/run/web"
STATE="$ROOT/run/webservice"
BIN="$ROOT/001_LanvoNoSmartBudgetServices/bin/Release/net48"
PORT=${WEBSERVICE_PORT:-1428}
FCGI_PORT=${WEBSERVICE_FCGI_PORT:-9428}
URL="http://127.0.0.1:$PORT/KSSmartService/KSSmartService.asmx"

stop_pid() {
  local f="$STATE/$1.pid"
  [ -f "$f" ] || return 0
  local pid; pid=$(cat "$f")
  if kill -0 "$pid" 2>/dev/null; then
    kill "$pid" 2>/dev/null
    for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
    kill -0 "$pid" 2>/dev/null && kill -9 "$pid" 2>/dev/null
  fi
  rm -f "$f"
}

layout() {
  [ -f "$BIN/LanvoNo.SmartBudget.Services.dll" ] || { echo "webservice: $BIN is not built (dotnet build SmartBudget.slnx -c Release)"; return 1; }
  mkdir -p "$SITE/bin" "$SITE/TEMP/OUT" "$SITE/Settings" "$SITE/uploads" "$SITE/temp/dicts" "$SITE/logs"
  cp -f "$BIN"/*.dll "$BIN"/*.pdb "$SITE/bin/"
  cp -f 001_LanvoNoSmartBudgetServices/KSSmartService.asmx 001_LanvoNoSmartBudgetServices/web.config \
        001_LanvoNoSmartBudgetServices/log.config "$SITE/"
  cp -f 001_LanvoNoSmartBudgetServices/Settings/*.xslt "$SITE/Settings/"
  # Report templates, the report generator workbook and its modules (NEW_REP), zipped for the client on request
  cp -rf 001_LanvoNoSmartBudgetServices/NEW_REP "$SITE/"
  mkdir -p "$STATE/nginx/logs" "$STATE/nginx/tmp"
  cat > "$STATE/nginx/nginx.conf" <<CONF
daemon off;
master_process off;
worker_processes 1;
pid $STATE/nginx/nginx.pid;
error_log $STATE/nginx/logs/error.log;
events { worker_connections 64; }
http {
  access_log $STATE/nginx/logs/access.log;
  client_body_temp_path $STATE/nginx/tmp/body;
  fastcgi_temp_path $STATE/nginx/tmp/fastcgi;
  proxy_temp_path $STATE/nginx/tmp/proxy;
  uwsgi_temp_path $STATE/nginx/tmp/uwsgi;
  scgi_temp_path $STATE/nginx/tmp/scgi;
  client_max_body_size 200m;
  fastcgi_read_timeout 3600s;
  server {
    listen 127.0.0.1:$PORT;
    # IIS finds files whatever their case: the client downloads modules.zip, which PrepareModules writes as MODULES.zip
    location = /KSSmartService/TEMP/OUT/modules.zip { alias $SITE/TEMP/OUT/MODULES.zip; }
    location /KSSmartService/ {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_split_path_info ^(.+\.asmx)(/.*)\$;
      fastcgi_param SCRIPT_FILENAME $SITE\$fastcgi_script_name;
      fastcgi_param PATH_INFO \$fastcgi_path_info;
    }
  }
}
CONF
}

case "${1:-}" in
  start)
    stop_pid nginx; stop_pid fastcgi
    layout || exit 1
    # The product's Russian regional settings, as the client's (reportData.ConvDate parses dd.MM.yyyy by the culture)
    LANG=ru_RU.UTF-8 MONO_IOMAP=all setsid fastcgi-mono-server4 --applications=/KSSmartService:"$SITE" \
      --socket=tcp:127.0.0.1:"$FCGI_PORT" --loglevels=Standard < /dev/null > "$STATE/fastcgi.log" 2>&1 &
    echo $! > "$STATE/fastcgi.pid"
    setsid nginx -c "$STATE/nginx/nginx.conf" -p "$STATE/nginx" -e "$STATE/nginx/logs/error.log" \
      < /dev/null > "$STATE/nginx.log" 2>&1 &
    echo $! > "$STATE/nginx.pid"
    for _ in $(seq 1 120); do
      if curl -fs "$URL?wsdl" -o /dev/null; then echo "webservice: $URL"; exit 0; fi
      sleep 0.5
    done
    echo "webservice: no answer from $URL?wsdl (logs in $STATE)"; stop_pid nginx; stop_pid fastcgi; exit 1 ;;
  stop)
    stop_pid nginx
    stop_pid fastcgi ;;
  *) echo "usage: $0 start|stop"; exit 2 ;;
esac
