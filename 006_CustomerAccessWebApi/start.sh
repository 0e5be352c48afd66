#!/bin/bash
# Builds the back end and starts it at http://127.0.0.1:8081/ (nginx -> fastcgi-mono-server4 on
# 127.0.0.1:9001), creating App_Data/CustomerAccess.db from the schema when it is missing.
# "start.sh stop" stops it.
set -e
APP=$(cd "$(dirname "$0")" && pwd)
RUN=$APP/obj/nginx

stop() {
    [ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
    [ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true
    rm -f "$RUN/nginx.pid" "$RUN/fastcgi.pid"
}

if [ "$1" = stop ]; then
    stop
    exit 0
fi

dotnet build "$APP/CustomerAccess.WebApi.csproj"

mkdir -p "$APP/App_Data" "$RUN"
if [ ! -f "$APP/App_Data/CustomerAccess.db" ]; then
    sqlite3 "$APP/App_Data/CustomerAccess.db" < "$APP/../002_CustomerAccessRepository/Database/CustomerAccess.sql"
fi

stop
cd "$APP"
MONO_IOMAP=all setsid fastcgi-mono-server4 /applications=/:"$APP" /socket=tcp:127.0.0.1:9001 > "$RUN/fastcgi.log" 2>&1 < /dev/null &
echo $! > "$RUN/fastcgi.pid"
nginx -p "$APP/" -c nginx.conf -e obj/nginx/error.log

# The first request starts the application.
for i in $(seq 1 60); do
    case "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8081/TransactionService/GetTransactionTypes)" in
        000|502) sleep 1 ;;
        *) break ;;
    esac
done
echo "Back end at http://127.0.0.1:8081/"
