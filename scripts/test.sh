#!/usr/bin/env bash
# Builds the solution and runs every test project under Mono in Xvfb, with the services the
# tests need started (scripts/services.sh) and stopped afterwards.
# Prints the closing line "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build SmartBudget.slnx -c Release 2>&1 | tail -n 30
[ "${PIPESTATUS[0]}" -eq 0 ] || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
bash scripts/services.sh start || { echo "services failed to start"; bash scripts/services.sh stop; echo "0 passed, 1 failed"; exit 1; }
log=$(mktemp)
# The tests' client profile (~/.local/share: settings, per-user cache, scanner tray) starts empty at every run, so no
# schema or toolbar cached by an earlier seed stands in for the server's.
profile=$(mktemp -d)
# The test projects share the SQL Server stand-in's database (the payment order's automaton among others), so they
# run one after another (-m:1), not side by side.
XDG_DATA_HOME="$profile" timeout 1800 xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test SmartBudget.slnx -c Release --no-build -m:1 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
bash scripts/services.sh stop
passed=0; failed=0
while read -r line; do
  f=$(echo "$line" | sed -E 's/.*Failed: *([0-9]+),.*/\1/'); p=$(echo "$line" | sed -E 's/.*Passed: *([0-9]+),.*/\1/')
  failed=$((failed + f)); passed=$((passed + p))
done < <(grep -E '^(Passed|Failed)!' "$log")
rm -rf "$log" "$profile"
[ "$rc" -eq 0 ] || [ "$failed" -gt 0 ] || failed=1
echo "$passed passed, $failed failed"
[ "$rc" -eq 0 ]
