#!/usr/bin/env bash
# Builds the front end and starts it in dev mode at http://127.0.0.1:8080/ (nginx -> fastcgi-mono-server4
# on 127.0.0.1:9000). It calls the back end at http://127.0.0.1:8081/: bash 006_CustomerAccessWebApi/start.sh
set -euo pipefail
cd "$(dirname "$0")"
dotnet build CustomerAccess.FrontEnd.csproj -nologo -v q
mkdir -p obj/run
for pid in obj/run/fastcgi.pid obj/run/nginx.pid; do
    if [ -f $pid ]; then kill "$(cat $pid)" 2>/dev/null || true; rm -f $pid; fi
done
sleep 1
export MONO_IOMAP=all
nohup fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:9000 > obj/run/fastcgi.log 2>&1 &
echo $! > obj/run/fastcgi.pid
nginx -p "$PWD/" -c "$PWD/nginx.conf" -e obj/run/error.log
# The first request starts the application.
for i in $(seq 60); do
    if curl -sf -o /dev/null http://127.0.0.1:8080/Account/Login; then break; fi
    sleep 1
done
echo "Front end: http://127.0.0.1:8080/"
