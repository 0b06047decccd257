#!/bin/bash
# Builds AutoSearch and serves it at http://127.0.0.1:8080/: MariaDB, fastcgi-mono-server4 and nginx.
#   bash run.sh        starts and keeps serving; the database lives in .data/
#   bash run.sh test   the same on a fresh database, runs the tests, stops, exits with their status
set -e
cd "$(dirname "$0")"
ROOT=$PWD
if [ "$1" = test ]; then DATA=$(mktemp -d); else DATA=$ROOT/.data; mkdir -p "$DATA"; fi
dotnet build src/AutoSearch.csproj -nologo -v q

pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait; [ "$1" != test ] || rm -rf "$DATA"' EXIT
db() { mariadb --no-defaults --socket="$DATA/mysql.sock" -uroot "$@"; }

new=
if [ ! -d "$DATA/mysql" ]; then
  mariadb-install-db --no-defaults --user=root --datadir="$DATA/mysql" > "$DATA/install.log"
  new=1
fi
mariadbd --no-defaults --user=root --datadir="$DATA/mysql" --socket="$DATA/mysql.sock" --pid-file="$DATA/mysql.pid" \
  --bind-address=127.0.0.1 --port=3306 --old-mode=NO_NULL_COLLATION_IDS --character-set-server=utf8mb4 \
  --log-error="$DATA/mysql.log" &
pids+=($!)
for i in $(seq 60); do db -e 'SELECT 1' >/dev/null 2>&1 && break; sleep 1; done
if [ -n "$new" ]; then
  db -e "CREATE DATABASE autosearch CHARACTER SET utf8mb4;
    CREATE USER 'autosearch'@'127.0.0.1' IDENTIFIED BY 'autosearch';
    GRANT ALL ON autosearch.* TO 'autosearch'@'127.0.0.1';"
  db autosearch < src/App_Data/schema.sql
fi

fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:9000 > "$DATA/mono.log" 2>&1 &
pids+=($!)
nginx -p "$DATA/" -c "$ROOT/nginx.conf" -e "$DATA/nginx.log" -g 'daemon off;' &
pids+=($!)
for i in $(seq 120); do curl -sf -o /dev/null http://127.0.0.1:8080/ && break; sleep 1; done

if [ "$1" = test ]; then
  dotnet test tests -nologo
  exit
fi
echo "AutoSearch is serving at http://127.0.0.1:8080/ (Ctrl+C stops it)"
wait
