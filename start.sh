#!/usr/bin/env bash
# Runs the API on 127.0.0.1: Azurite (unless one already answers), fastcgi-mono-server4 and nginx with TLS.
# Usage: ./start.sh        start, print the base URL, stop everything on Ctrl-C or TERM
#        ./start.sh stop   stop the instance that uses the same MELVANEX_RUN_DIR
# Environment: MELVANEX_HTTPS_PORT (8443), MELVANEX_HTTP_PORT (8080), MELVANEX_FASTCGI_PORT (9000),
#              MELVANEX_RUN_DIR (./.run), MELVANEX_DATA_DIR (src/App_Data: melvanex.db and the token key),
#              MELVANEX_APP_DIR (src: the application root, with bin/, Global.asax and Web.config).
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
APP_DIR="$(cd "${MELVANEX_APP_DIR:-$ROOT/src}" && pwd)"
RUN_DIR="${MELVANEX_RUN_DIR:-$ROOT/.run}"
HTTPS_PORT="${MELVANEX_HTTPS_PORT:-8443}"
HTTP_PORT="${MELVANEX_HTTP_PORT:-8080}"
FASTCGI_PORT="${MELVANEX_FASTCGI_PORT:-9000}"
BLOB_PORT=10000
SERVICES="nginx fastcgi azurite"

answers() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

alive() { [ -f "$RUN_DIR/$1.pid" ] && kill -0 "$(cat "$RUN_DIR/$1.pid")" 2>/dev/null; }

stop_services() {
    local name pid
    for name in $SERVICES; do
        if alive "$name"; then
            pid="$(cat "$RUN_DIR/$name.pid")"
            kill "$pid" 2>/dev/null || true
            for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
            kill -9 "$pid" 2>/dev/null || true
        fi
        rm -f "$RUN_DIR/$name.pid"
    done
}

if [ "${1:-}" = "stop" ]; then
    if alive start; then
        kill "$(cat "$RUN_DIR/start.pid")"
        for _ in $(seq 100); do alive start || break; sleep 0.1; done
    fi
    stop_services
    rm -f "$RUN_DIR/start.pid"
    exit 0
fi

mkdir -p "$RUN_DIR"
RUN_DIR="$(cd "$RUN_DIR" && pwd)"
if alive start; then
    echo "Already running (pid $(cat "$RUN_DIR/start.pid")); stop it with: $0 stop" >&2
    exit 1
fi
for port in "$HTTPS_PORT" "$HTTP_PORT" "$FASTCGI_PORT"; do
    if answers "$port"; then
        echo "Port $port is already in use" >&2
        exit 1
    fi
done
echo $$ > "$RUN_DIR/start.pid"
cleanup() {
    trap - INT TERM EXIT
    stop_services
    rm -f "$RUN_DIR/start.pid"
}
trap cleanup EXIT
trap 'exit 130' INT
trap 'exit 143' TERM

mkdir -p "$RUN_DIR/logs" "$RUN_DIR/tmp"

DATA_DIR="${MELVANEX_DATA_DIR:-$APP_DIR/App_Data}"
mkdir -p "$DATA_DIR"
export MELVANEX_DATA_DIR="$(cd "$DATA_DIR" && pwd)"
DB="$MELVANEX_DATA_DIR/melvanex.db"
SCHEMA="$ROOT/Melvanex.DataAccess/Schema.sql"
if [ ! -f "$DB" ]; then
    if [ -f "$SCHEMA" ]; then
        sqlite3 "$DB" < "$SCHEMA" || { rm -f "$DB"; echo "Could not create $DB from $SCHEMA" >&2; exit 1; }
    else
        echo "No $SCHEMA yet: database not created" >&2
    fi
fi

if [ ! -f "$APP_DIR/bin/Melvanex.API.dll" ]; then
    (cd "$ROOT" && dotnet build -nologo -v quiet)
fi

if [ ! -f "$RUN_DIR/tls.crt" ] || [ ! -f "$RUN_DIR/tls.key" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
        -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
        -keyout "$RUN_DIR/tls.key" -out "$RUN_DIR/tls.crt" 2>/dev/null
fi

if ! answers "$BLOB_PORT"; then
    if command -v azurite >/dev/null; then
        azurite --silent --disableTelemetry --skipApiVersionCheck --loose --blobHost 127.0.0.1 --queueHost 127.0.0.1 \
            --location "$RUN_DIR/azurite" > "$RUN_DIR/logs/azurite.log" 2>&1 &
        echo $! > "$RUN_DIR/azurite.pid"
    else
        echo "azurite not found (npm install -g azurite): blob and queue calls will fail" >&2
    fi
fi

MONO_IOMAP=all fastcgi-mono-server4 "/applications=/:$APP_DIR" "/socket=tcp:127.0.0.1:$FASTCGI_PORT" \
    > "$RUN_DIR/logs/fastcgi.log" 2>&1 &
echo $! > "$RUN_DIR/fastcgi.pid"

sed -e "s|@RUN_DIR@|$RUN_DIR|g" -e "s|@APP_DIR@|$APP_DIR|g" -e "s|@HTTPS_PORT@|$HTTPS_PORT|g" \
    -e "s|@HTTP_PORT@|$HTTP_PORT|g" -e "s|@FASTCGI_PORT@|$FASTCGI_PORT|g" \
    "$ROOT/hosting/nginx.conf.template" > "$RUN_DIR/nginx.conf"
nginx -e "$RUN_DIR/logs/nginx-error.log" -c "$RUN_DIR/nginx.conf" -p "$RUN_DIR" &
echo $! > "$RUN_DIR/nginx.pid"

for _ in $(seq 600); do
    for name in $SERVICES; do
        if [ -f "$RUN_DIR/$name.pid" ] && ! alive "$name"; then
            echo "$name stopped; see $RUN_DIR/logs" >&2
            exit 1
        fi
    done
    if answers "$HTTPS_PORT" && answers "$FASTCGI_PORT" && { [ ! -f "$RUN_DIR/azurite.pid" ] || answers "$BLOB_PORT"; }; then
        break
    fi
    sleep 0.1
done
answers "$HTTPS_PORT" || { echo "nginx does not answer on $HTTPS_PORT; see $RUN_DIR/logs" >&2; exit 1; }

# The first request runs Startup (container check, default admin), which takes a while under Mono.
curl -sk -o /dev/null --max-time 300 "https://127.0.0.1:$HTTPS_PORT/" || true
echo "Melvanex API: https://127.0.0.1:$HTTPS_PORT/"

while true; do
    wait -n || true
    for name in $SERVICES; do
        if [ -f "$RUN_DIR/$name.pid" ] && ! alive "$name"; then
            echo "$name stopped; see $RUN_DIR/logs" >&2
            exit 1
        fi
    done
done
