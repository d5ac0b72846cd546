#!/usr/bin/env bash
# Starts the web console (site/ at /) and, when its site folder exists, the kiosk endpoint
# (SELVITEC/site at /kiosk/) under nginx + fastcgi-mono-server4 on 127.0.0.1, after the database
# (scripts/db.sh). The port is a setting: DORMERO_WEB_PORT (default 8080); the FastCGI server
# listens on DORMERO_FCGI_PORT (default 9080). nginx's configuration and the logs go under .run/web.
# `web.sh stop` stops both; `web.sh start` (the default) restarts them when they run.
set -euo pipefail
cd "$(dirname "$0")/.."
source scripts/env.sh
top=$(pwd)
port=${DORMERO_WEB_PORT:-8080}
fport=${DORMERO_FCGI_PORT:-9080}
dir=$DORMERO_RUN/web
mkdir -p "$dir/tmp"

stop() {
    for p in fastcgi nginx; do stop_pidfile "$dir/$p.pid"; done
}

if [ "${1:-start}" = stop ]; then
    stop
    exit 0
fi
stop
bash scripts/db.sh >/dev/null

apps="/:$top/site"
kiosk=""
if [ -d "$top/SELVITEC/site" ]; then
    apps="$apps,/kiosk:$top/SELVITEC/site"
    kiosk="location /kiosk/ { alias $top/SELVITEC/site/; fastcgi_pass 127.0.0.1:$fport; include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO \"\"; fastcgi_param SCRIPT_FILENAME \$request_filename; }"
fi

cat > "$dir/nginx.conf" <<CONF
worker_processes 1;
pid $dir/nginx.pid;
error_log $dir/nginx-error.log;
events { worker_connections 256; }
http {
    access_log $dir/nginx-access.log;
    client_body_temp_path $dir/tmp/body; fastcgi_temp_path $dir/tmp/fastcgi;
    proxy_temp_path $dir/tmp/proxy; uwsgi_temp_path $dir/tmp/uwsgi; scgi_temp_path $dir/tmp/scgi;
    client_max_body_size 512m;
    server {
        listen 127.0.0.1:$port;
        root $top/site;
        index default.aspx;
        $kiosk
        location / { fastcgi_pass 127.0.0.1:$fport; include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; }
    }
}
CONF

setsid fastcgi-mono-server4 --applications="$apps" --socket=tcp:127.0.0.1:$fport \
    >"$dir/fastcgi.log" 2>&1 < /dev/null &
echo $! > "$dir/fastcgi.pid"
nginx -c "$dir/nginx.conf" -p "$dir" -g "daemon on;" 2>>"$dir/nginx-error.log"

# Ready when the FastCGI server answers through nginx (the first page compiles its markup).
for i in $(seq 1 120); do
    code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$port/login.aspx" || true)
    case $code in 2*|3*) break ;; esac
    sleep 1
done
echo "Web console on http://127.0.0.1:$port/ (logs in $dir)"
