#!/usr/bin/env bash
# Builds the front end and starts it in dev mode at http://127.0.0.1:8080/ (nginx -> fastcgi-mono-server4
# on 127.0.0.1:9000). It calls the back end at http://127.0.0.1:8081/: bash 006_CustomerAccessWebApi/start.sh
# "start.sh stop" stops it.
set -euo pipefail
cd "$(dirname "$0")"
RUN=obj/run

stop() {
    for pid in $RUN/nginx.pid $RUN/fastcgi.pid; do
        if [ -f $pid ]; then kill "$(cat $pid)" 2>/dev/null || true; rm -f $pid; fi
    done
}

if [ "${1:-}" = stop ]; then
    stop
    exit 0
fi

dotnet build CustomerAccess.FrontEnd.csproj -nologo -v q
mkdir -p $RUN
stop
sleep 1
MONO_IOMAP=all setsid fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:9000 > $RUN/fastcgi.log 2>&1 < /dev/null &
echo $! > $RUN/fastcgi.pid
nginx -p "$PWD/" -c nginx.conf -e $RUN/error.log

# The first request starts the application.
for i in $(seq 60); do
    curl -sf -o /dev/null http://127.0.0.1:8080/Account/Login && break
    sleep 1
done
echo "Front end at http://127.0.0.1:8080/"
