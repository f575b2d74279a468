#!/usr/bin/env bash
# Builds the page and serves it at http://127.0.0.1:8080/GBATXT.aspx?MenuID=GBA027:
# MariaDB, then Mono's fastcgi-mono-server4 behind nginx, standing in for IIS.
# `bash start.sh` serves until Ctrl-C; `bash start.sh test` runs the tests, then stops what it started.
set -eu
cd "$(dirname "$0")"
packages="mono-fastcgi-server4 nginx-light mariadb-server"
dpkg -s $packages >/dev/null 2>&1 || { apt-get update; DEBIAN_FRONTEND=noninteractive apt-get install -y $packages; }
dotnet build src -c Release
pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait' EXIT
if ! mysqladmin ping >/dev/null 2>&1; then
  install -d -o mysql /run/mysqld
  mariadbd --user=mysql & pids+=($!)
  until mysqladmin ping >/dev/null 2>&1; do sleep 1; done
fi
mysql < db/SysData.sql
fastcgi-mono-server4 /applications=/:"$PWD"/src/ /socket=tcp:127.0.0.1:9000 & pids+=($!)
nginx -p "$PWD"/ -c nginx.conf & pids+=($!)
# The first request compiles the page and takes seconds.
for i in $(seq 90); do curl -sfo /dev/null "http://127.0.0.1:8080/GBATXT.aspx?MenuID=GBA027" && break; sleep 2; done
echo "Serving http://127.0.0.1:8080/GBATXT.aspx?MenuID=GBA027"
if [ "${1:-}" = test ]; then dotnet test tests; else wait; fi
