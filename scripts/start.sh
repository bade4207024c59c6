#!/usr/bin/env bash
# Starts the whole program on 127.0.0.1: the SQL Server stand-in and the web service in its host
# (scripts/services.sh start), then the client SmartBudget.exe under mono on $DISPLAY, or inside
# xvfb-run when there is no display. The services are stopped when the client exits.
# Builds the solution first when the client is not built yet.
# Usage: scripts/start.sh
set -u
cd "$(dirname "$0")/.."
ROOT=$(pwd)
EXE=004_LanvoNoSmartBudget/bin/Release/net48/SmartBudget.exe
if [ ! -f "$EXE" ] || [ ! -f 001_LanvoNoSmartBudgetServices/bin/Release/net48/LanvoNo.SmartBudget.Services.dll ]; then
  dotnet build SmartBudget.slnx -c Release || exit 1
fi
bash scripts/services.sh start || exit 1
trap 'bash "$ROOT/scripts/services.sh" stop' EXIT
echo "Вход: пользователь admin, пароль admin; Параметры: SQL-сервер 127.0.0.1, база BUDGET."
cd "$(dirname "$EXE")"
# The product works with Russian regional settings (dd.MM.yyyy dates, a decimal comma).
export LANG=ru_RU.UTF-8 MONO_IOMAP=all
# Host programs the client starts (notepad.exe, regsvr32, xdg-open, arj32) are the stand-ins in stubs/Shell.
export PATH="$ROOT/stubs/Shell:$PATH"
if [ -n "${DISPLAY:-}" ]; then
  mono SmartBudget.exe
else
  xvfb-run -a mono SmartBudget.exe
fi
# "Выход из комплекса" starts a new client (in this process group) as the old one ends: the services stay while it runs.
while pgrep -g "$(ps -o pgid= $$ | tr -d ' ')" -f SmartBudget.exe >/dev/null; do sleep 2; done
