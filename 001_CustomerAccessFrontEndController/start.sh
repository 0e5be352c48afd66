#!/usr/bin/env bash
# Builds the front end and starts it in dev mode at http://127.0.0.1:8080/ (Apache httpd with mod_mono ->
# mod-mono-server4 on 127.0.0.1:9000). It calls the back end at http://127.0.0.1:8081/: bash 006_CustomerAccessWebApi/start.sh
# "start.sh stop" stops it.
set -euo pipefail
cd "$(dirname "$0")"
export SITE=$PWD RUN=$PWD/obj/run

stop() {
    for pid in $RUN/httpd.pid $RUN/mono.pid; do
        if [ -f $pid ]; then
            p=$(cat $pid)
            kill $p 2>/dev/null || true
            while kill -0 $p 2>/dev/null; do sleep 0.2; done
            rm -f $pid
        fi
    done
}

if [ "${1:-}" = stop ]; then
    stop
    exit 0
fi

dotnet build CustomerAccess.FrontEnd.csproj -nologo -v q
mkdir -p $RUN
stop
MONO_IOMAP=all setsid mod-mono-server4 --applications=/:"$SITE" --address=127.0.0.1 --port=9000 --nonstop > $RUN/mono.log 2>&1 < /dev/null &
echo $! > $RUN/mono.pid
apache2 -f "$SITE/httpd.conf"

# The first request starts the application.
for i in $(seq 60); do
    curl -sf -o /dev/null http://127.0.0.1:8080/Account/Login && break
    sleep 1
done
echo "Front end at http://127.0.0.1:8080/"
