# Sourced by the start scripts, .ci/run and the README's commands: where the programs find their
# settings on this machine (the Mono registry stand-in, DormeRoServer.ini, the event log folder).
DORMERO_TOP=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
export DORMERO_RUN=${DORMERO_RUN:-$DORMERO_TOP/.run}
export MONO_REGISTRY_PATH=$DORMERO_RUN/registry
export MONO_EVENTLOG_TYPE=local:$DORMERO_RUN/eventlog
export MONO_IOMAP=all
# Database settings written into DormeRoServer.ini; the application login is made by CreateDB.
export DORMERO_DB_NAME=${DORMERO_DB_NAME:-dormero}
export DORMERO_DB_USER=${DORMERO_DB_USER:-dormero_app}
export DORMERO_DB_PASS=${DORMERO_DB_PASS:-dormero_app_pw}
export DORMERO_DB_ADMIN_PASS=${DORMERO_DB_ADMIN_PASS:-dormero_root_pw}
export DORMERO_ODBC_DRIVER="MySQL ODBC 5.2 Unicode Driver"

# Stops the process whose pid the file holds, waits for it to end (so that a restart finds its
# ports free) and removes the file.
stop_pidfile() {
    [ -f "$1" ] || return 0
    local pid i; pid=$(cat "$1")
    kill "$pid" 2>/dev/null || true
    for i in $(seq 1 100); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    kill -9 "$pid" 2>/dev/null || true
    rm -f "$1"
}
