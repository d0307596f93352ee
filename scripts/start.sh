#!/bin/sh
# Starts the CDMS Web API on this machine: MariaDB (database cdms loaded by Database/load.sh),
# fastcgi-mono-server4 serving ZalbevanCDMSWebAPI on 127.0.0.1, and nginx in front of it.
# Settings (environment): CDMS_PORT (nginx, default 8049), CDMS_FASTCGI_PORT (default 9049),
# CDMS_RUN_DIR (pid and log files, default /tmp/cdms-run).
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
APP_DIR="$ROOT/ZalbevanCDMSWebAPI"
RUN_DIR="${CDMS_RUN_DIR:-/tmp/cdms-run}"
PORT="${CDMS_PORT:-8049}"
FASTCGI_PORT="${CDMS_FASTCGI_PORT:-9049}"
mkdir -p "$RUN_DIR"

# 1. MariaDB
if ! mariadb-admin ping >/dev/null 2>&1; then
    echo "starting MariaDB"
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld 2>/dev/null || true
    [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql >/dev/null
    (mysqld_safe >"$RUN_DIR/mariadb.log" 2>&1 &)
    i=0
    until mariadb-admin ping >/dev/null 2>&1; do
        i=$((i + 1)); [ $i -le 60 ] || { echo "MariaDB did not start, see $RUN_DIR/mariadb.log" >&2; exit 1; }
        sleep 1
    done
fi
if [ -f "$ROOT/Database/load.sh" ]; then
    sh "$ROOT/Database/load.sh"
fi

# 2. Build the web application (assemblies into its bin/)
dotnet build "$APP_DIR/Zalbevan.CDMS.WebAPI.csproj" -v q -nologo

# The outside servers' stand-in (SMS, push, mail, ...)
sh "$ROOT/scripts/outside-services.sh"

# 3. fastcgi-mono-server4 on 127.0.0.1 (stopping the one an earlier start left running)
if [ -f "$RUN_DIR/fastcgi.pid" ] && kill -0 "$(cat "$RUN_DIR/fastcgi.pid")" 2>/dev/null; then
    kill "$(cat "$RUN_DIR/fastcgi.pid")"; sleep 2
fi
nohup fastcgi-mono-server4 /applications=/:"$APP_DIR" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" \
    /logfile="$RUN_DIR/fastcgi.log" /loglevels=Standard >"$RUN_DIR/fastcgi.out" 2>&1 &
echo $! >"$RUN_DIR/fastcgi.pid"

# 4. nginx in front
sed -e "s#@RUN_DIR@#$RUN_DIR#g" -e "s#@APP_DIR@#$APP_DIR#g" -e "s#@PORT@#$PORT#g" -e "s#@FASTCGI_PORT@#$FASTCGI_PORT#g" \
    "$ROOT/scripts/nginx.conf" >"$RUN_DIR/nginx.conf"
if [ -f "$RUN_DIR/nginx.pid" ] && kill -0 "$(cat "$RUN_DIR/nginx.pid")" 2>/dev/null; then
    nginx -c "$RUN_DIR/nginx.conf" -s reload
else
    nginx -c "$RUN_DIR/nginx.conf"
fi

# 5. Wait for the first answer (the application starts on the first request)
i=0
until [ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/swagger/docs/v1")" = 200 ]; do
    i=$((i + 1)); [ $i -le 60 ] || { echo "no answer on port $PORT, see $RUN_DIR/fastcgi.log" >&2; exit 1; }
    sleep 1
done
echo "CDMS Web API: http://127.0.0.1:$PORT/ (API at http://127.0.0.1:$PORT/API/CDMS/..., description at http://127.0.0.1:$PORT/swagger/docs/v1)"
