#!/usr/bin/env bash
# Runs CreateDB as a user does, under an X display (Xvfb when none is set): the form comes up with
# host, database and engine from DormeRoServer.ini; the administrator password is typed in, Create
# or Upgrade is pressed, and when the run ends Finish is pressed (after a failure the button reads
# Retry: it is pressed, then Cancel). Exits with the tool's exit code (0 done, 2 failed, 1 cancelled).
# Usage: run-createdb.sh create|upgrade [extra CreateDB switches]
# Env: scripts/env.sh (registry stand-in, MONO_IOMAP), DORMERO_DB_ADMIN_PASS (administrator password),
#      CREATEDB_DIR (folder holding CreateDB.exe, default bin/Debug beside this script).
set -uo pipefail
here=$(cd "$(dirname "$0")" && pwd)
[ -n "${MONO_REGISTRY_PATH:-}" ] || source "$here/../scripts/env.sh"
export MONO_IOMAP=${MONO_IOMAP:-all}
mode=${1:-}
case "$mode" in create|upgrade) ;; *) echo "usage: $0 create|upgrade" >&2; exit 64 ;; esac
shift
if [ -z "${DISPLAY:-}" ]; then
    exec xvfb-run -a -s "-screen 0 1024x768x24" "$0" "$mode" "$@"
fi
dir=${CREATEDB_DIR:-$here/bin/Debug}
cd "$dir"
# silent: no message boxes (the log window shows what happened); debuglog: Logs/<time>.log.
mono CreateDB.exe silent debuglog "$@" &
pid=$!

# The form's controls are X windows named by their text: wait for the Create button.
btn() { xdotool search --onlyvisible --pid "$pid" --name "^$1\$" 2>/dev/null | head -1; }
click() { xdotool mousemove --window "$1" 10 8 click 1; sleep 0.5; }
for i in $(seq 1 60); do
    [ -n "$(btn Create)" ] && break
    kill -0 "$pid" 2>/dev/null || break
    sleep 1
done
if [ -z "$(btn Create)" ]; then
    echo "CreateDB: no form" >&2; kill "$pid" 2>/dev/null; wait "$pid"; rc=$?; exit $((rc ? rc : 1))
fi
sleep 1

# Host, database name and engine stay as the form shows them; the focus starts in the host box,
# and the password box is four tab stops further.
xdotool key Tab Tab Tab Tab
xdotool type --delay 20 "${DORMERO_DB_ADMIN_PASS:-}"
if [ "$mode" = create ]; then click "$(btn Create)"; else click "$(btn Upgrade)"; fi

# Finish stays disabled while the modules run. After a failure it reads Retry, which brings the
# input panel back; Cancel then ends the tool with the failure's exit code.
while kill -0 "$pid" 2>/dev/null; do
    sleep 2
    # Asked when the driver's registry key shows connection pooling off: leave it as it is.
    [ -n "$(btn 'Connection Pooling')" ] && { click "$(btn No)"; continue; }
    w=$(btn Retry); [ -n "$w" ] && { click "$w"; w=$(btn Cancel); [ -n "$w" ] && click "$w"; continue; }
    w=$(btn Finish); [ -n "$w" ] && click "$w"
done
wait "$pid"
rc=$?
log=$(ls -t Logs/*.log 2>/dev/null | head -1)
if [ "$rc" != 0 ] && [ -n "$log" ]; then
    echo "CreateDB $mode exited with $rc; end of $dir/$log:" >&2
    tail -n 40 "$log" >&2
fi
exit $rc
