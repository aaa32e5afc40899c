#!/usr/bin/env bash
# Installs what this machine lacks, loads the schema and the seed into PostgreSQL, builds the site
# and serves it on http://127.0.0.1:8090/ with fastcgi-mono-server4 behind nginx.
set -euo pipefail
cd "$(dirname "$0")"
top=$(pwd)

missing=""
for pkg in mono-devel mono-fastcgi-server4 nginx postgresql; do
    dpkg -s "$pkg" >/dev/null 2>&1 || missing="$missing $pkg"
done
if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi

service postgresql start
as_postgres() { su postgres -c "psql -qtAc \"$1\""; }
[ "$(as_postgres "SELECT 1 FROM pg_roles WHERE rolname = 'trlcode'")" = 1 ] || as_postgres "CREATE ROLE trlcode LOGIN PASSWORD 'trlcode'"
[ "$(as_postgres "SELECT 1 FROM pg_database WHERE datname = 'trlcodemaintain'")" = 1 ] || su postgres -c "createdb -O trlcode trlcodemaintain"
PGPASSWORD=trlcode PGOPTIONS="--client-min-messages=warning" psql -h 127.0.0.1 -U trlcode -d trlcodemaintain -q -v ON_ERROR_STOP=1 \
    -f src/App_Data/schema.sql -f src/App_Data/seed.sql

dotnet build src/TrlCodeMaintain.csproj -nologo -v q

mkdir -p .run
[ -f .run/nginx.pid ] && kill "$(cat .run/nginx.pid)" 2>/dev/null || true
pkill -f 'fastcgi-mono-server4.*tcp:127.0.0.1:9190' || true
sleep 1
nohup fastcgi-mono-server4 /applications=/:"$top/src" /socket=tcp:127.0.0.1:9190 >.run/fastcgi.log 2>&1 &
nohup nginx -p "$top/" -c conf/nginx.conf >.run/nginx.log 2>&1 &

for i in $(seq 1 60); do
    curl -sf -o /dev/null http://127.0.0.1:8090/SignIn.axd && break
    sleep 1
done
echo "Serving http://127.0.0.1:8090/SignIn.axd?UserSysNo=1&UserName=admin&UnitNo=10&Year=115&MenuID=TRL01"
