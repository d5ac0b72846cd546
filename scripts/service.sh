#!/usr/bin/env bash
# Starts the LORNETIX service (LORNETIXService/) under mono-service, the Windows service host's stand-in, after
# the database (scripts/db.sh), with what it talks to on this machine: an SMTP server (Debian's
# aiosmtpd on 127.0.0.1:2525, printing what arrives to .run/service/smtp.log) and the push-server
# stand-in (stubs/PushServer on 127.0.0.1:8732, serving .run/service/push). DormeRoServer.ini gets
# AndroidPushServerUrl/AndroidPushKeyUrl pointing at that stand-in when it has none.
# `service.sh stop` stops all three; the service logs its start and stop to the event log folder.
set -euo pipefail
cd "$(dirname "$0")/.."
source scripts/env.sh
top=$(pwd)
dir=$DORMERO_RUN/service
mkdir -p "$dir/push"

stop() {
    for p in lornetix smtp push; do stop_pidfile "$dir/$p.pid"; done
}

if [ "${1:-start}" = stop ]; then
    stop
    exit 0
fi
stop
bash scripts/db.sh >/dev/null

ini=$DORMERO_RUN/etc/DormeRoServer.ini
grep -q '^AndroidPushServerUrl=' "$ini" || printf '\nAndroidPushServerUrl=http://127.0.0.1:8732/gcm/send\nAndroidPushKeyUrl=http://127.0.0.1:8732/KWSGCMKEY.dat\n' >> "$ini"

setsid /usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:2525 >"$dir/smtp.log" 2>&1 < /dev/null &
echo $! > "$dir/smtp.pid"
setsid mono "$top/stubs/PushServer/bin/Debug/PushServer.exe" 8732 "$dir/push" >"$dir/push.log" 2>&1 < /dev/null &
echo $! > "$dir/push.pid"
# mono-service wants absolute paths; its lock file holds the service's pid.
mono-service -l:"$dir/lornetix.pid" -d:"$top/LORNETIXService/bin/Debug" LORNETIXService.exe
echo "LORNETIX service started (event log in ${MONO_EVENTLOG_TYPE#local:}; mail in $dir/smtp.log)"
