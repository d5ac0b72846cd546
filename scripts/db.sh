#!/usr/bin/env bash
# Starts the MariaDB server the programs and tests use (127.0.0.1:3306, data under .run/mysql),
# registers the MariaDB ODBC driver under a driver name the code looks for, and writes the
# stand-in registry keys and DormeRoServer.ini (sql_type=1: the code's MySQL branches).
# The schema itself is made by CreateDB; once it is there, the add-ons' tables are added to it.
# `db.sh stop` stops the server.
set -euo pipefail
source "$(dirname "$0")/env.sh"
run=$DORMERO_RUN
sock=$run/mysql.sock
mkdir -p "$run/etc" "$run/eventlog"

if [ "${1:-}" = stop ]; then
    [ -f "$run/mysql.pid" ] && kill "$(cat "$run/mysql.pid")" 2>/dev/null || true
    exit 0
fi

# The ODBC driver, under the first name GetDatabaseDriverName tries.
if ! odbcinst -q -d -n "$DORMERO_ODBC_DRIVER" >/dev/null 2>&1; then
    printf '[%s]\nDriver=libmaodbc.so\nDescription=MariaDB Connector/ODBC\nThreading=0\n' "$DORMERO_ODBC_DRIVER" > "$run/driver.ini"
    odbcinst -i -d -f "$run/driver.ini" >/dev/null
fi

# The registry keys the installer would have written.
regkey() { # key-path-in-lower-case, then name=value pairs
    local dir="$MONO_REGISTRY_PATH/LocalMachine/$1"; shift
    mkdir -p "$dir"
    { echo '<values>'; for kv in "$@"; do
        printf '<value name="%s" type="string">%s</value>\n' "${kv%%=*}" "${kv#*=}"; done
      echo '</values>'; } > "$dir/values.xml"
}
regkey "software/dormero server" "=$run/etc"
regkey "software/odbc/odbcinst.ini/$(echo "$DORMERO_ODBC_DRIVER" | tr 'A-Z' 'a-z')" "Driver=libmaodbc.so"

# DormeRoServer.ini: written once, so settings the programs save stay.
ini=$run/etc/DormeRoServer.ini
if [ ! -f "$ini" ]; then
    cat > "$ini" <<INI
sql_type=1
sql_server=127.0.0.1
sql_db=$DORMERO_DB_NAME
sql_user=$DORMERO_DB_USER
sql_pass=$DORMERO_DB_PASS
ASP_Folder=$DORMERO_TOP/site
INI
fi
# The console's upload folders (screenshots from kiosks, system command files).
mkdir -p "$DORMERO_TOP/site/data_transfer/Screenshots" "$DORMERO_TOP/site/data_transfer/dormero_lornetix_syscmd"

# The server, with its own data folder.
if ! mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1 \
   && ! mariadb-admin -h127.0.0.1 -P3306 -uroot -p"$DORMERO_DB_ADMIN_PASS" ping >/dev/null 2>&1; then
    fresh=0
    if [ ! -d "$run/mysql/mysql" ]; then
        mariadb-install-db --datadir="$run/mysql" --user=root --auth-root-authentication-method=normal >"$run/mysql-install.log" 2>&1
        fresh=1
    fi
    mariadbd --datadir="$run/mysql" --socket="$sock" --pid-file="$run/mysql.pid" --user=root \
        --bind-address=127.0.0.1 --port=3306 --skip-name-resolve --log-error="$run/mysql.err" >>"$run/mysql.out" 2>&1 &
    for i in $(seq 1 60); do
        mariadb-admin --socket="$sock" -uroot -p"$DORMERO_DB_ADMIN_PASS" ping >/dev/null 2>&1 && break
        mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1 && break
        sleep 1
    done
    if [ $fresh = 1 ]; then
        # The administrator CreateDB signs in as, over TCP like the programs.
        mariadb --socket="$sock" -uroot <<SQL
CREATE USER IF NOT EXISTS 'root'@'127.0.0.1';
ALTER USER 'root'@'127.0.0.1' IDENTIFIED BY '$DORMERO_DB_ADMIN_PASS';
GRANT ALL PRIVILEGES ON *.* TO 'root'@'127.0.0.1' WITH GRANT OPTION;
ALTER USER 'root'@'localhost' IDENTIFIED BY '$DORMERO_DB_ADMIN_PASS';
FLUSH PRIVILEGES;
SQL
    fi
fi
# The add-ons' own tables (Synobex/schema.sql), once CreateDB has made the database.
if mariadb -h127.0.0.1 -P3306 -uroot -p"$DORMERO_DB_ADMIN_PASS" -e "USE \`$DORMERO_DB_NAME\`" 2>/dev/null; then
    mariadb -h127.0.0.1 -P3306 -uroot -p"$DORMERO_DB_ADMIN_PASS" "$DORMERO_DB_NAME" < "$DORMERO_TOP/Synobex/schema.sql"
fi
echo "MariaDB on 127.0.0.1:3306; settings in $ini"
