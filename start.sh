#!/usr/bin/env bash
# Starts the stand-in SQL Server, fastcgi-mono-server4 and nginx; the site is at http://127.0.0.1:8080/.
# Also the WeChat Work/DingTalk stand-in (stubs/OrgApi, port 9100), slapd (ldap/, port 10389) and an SMTP server (aiosmtpd, port 2525).
# Ctrl-C or `./start.sh stop` stops them all by their process ids. `./start.sh --background` returns once up.
# RUN_DIR (pids, logs) and DATA_DIR (the databases) may be set; both default to .run/ here.
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
RUN=${RUN_DIR:-$ROOT/.run}
DATA=${DATA_DIR:-$RUN/data}
PORT=${PORT:-8080}
FCGI=${FCGI_PORT:-9000}
SQLSERVER=stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll
ORGAPI=stubs/OrgApi/bin/Debug/net10.0/OrgApi.dll

stop() {
  for p in nginx fastcgi sqlserver orgapi slapd smtp; do
    if [ -f "$RUN/$p.pid" ]; then kill "$(cat "$RUN/$p.pid")" 2>/dev/null || true; rm -f "$RUN/$p.pid"; fi
  done
}
if [ "${1:-}" = stop ]; then stop; exit 0; fi

wait_port() { # port, name
  for _ in $(seq 1 120); do (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.5; done
  echo "start.sh: $2 did not come up on port $1" >&2; stop; exit 1
}

mkdir -p "$RUN" "$DATA"
stop

command -v fastcgi-mono-server4 >/dev/null && command -v slapd >/dev/null || ./install.sh
[ -f 001_Exam/src/bin/Exam.Web.dll ] && [ -f "$SQLSERVER" ] && [ -f "$ORGAPI" ] || dotnet build Enterprise.sln -nologo -clp:"ErrorsOnly;Summary"

nohup dotnet "$SQLSERVER" --port 1433 --data "$DATA" --schemas "$ROOT/001_Exam/src/App_Data" >"$RUN/sqlserver.log" 2>&1 &
echo $! > "$RUN/sqlserver.pid"
wait_port 1433 "the SQL Server stand-in"

nohup dotnet "$ORGAPI" --port 9100 --org "$ROOT/stubs/OrgApi/org.json" >"$RUN/orgapi.log" 2>&1 &
echo $! > "$RUN/orgapi.pid"
wait_port 9100 "the WeChat Work and DingTalk stand-in"

rm -rf "$RUN/ldap"; mkdir -p "$RUN/ldap/data"
sed -e "s|@RUN@|$RUN|g" ldap/slapd.conf > "$RUN/ldap/slapd.conf"
slapadd -f "$RUN/ldap/slapd.conf" -l ldap/directory.ldif >"$RUN/slapd.log" 2>&1
nohup slapd -d 0 -f "$RUN/ldap/slapd.conf" -h ldap://127.0.0.1:10389/ >>"$RUN/slapd.log" 2>&1 &
echo $! > "$RUN/slapd.pid"
wait_port 10389 slapd

# The mail the site sends (web.config: 127.0.0.1:2525) lands as files in $RUN/mail/new (Maildir).
nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$RUN/mail" >"$RUN/smtp.log" 2>&1 &
echo $! > "$RUN/smtp.pid"
wait_port 2525 "the SMTP server"

MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$ROOT/001_Exam/src/",/WelroVex:"$ROOT/003_WelroVex/example/",/Ixrivan:"$ROOT/001_Exam/IxrivanExample/" \
  /socket=tcp:127.0.0.1:$FCGI /logfile="$RUN/fastcgi.log" /printlog=false >"$RUN/fastcgi.out" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
wait_port "$FCGI" fastcgi-mono-server4

sed -e "s|@RUN@|$RUN|g" -e "s|@PORT@|$PORT|g" -e "s|@FCGI@|$FCGI|g" nginx.conf > "$RUN/nginx.conf"
nohup nginx -c "$RUN/nginx.conf" -e "$RUN/nginx-error.log" -g "daemon off; user root;" >"$RUN/nginx.out" 2>&1 &
echo $! > "$RUN/nginx.pid"
wait_port "$PORT" nginx

echo "site: http://127.0.0.1:$PORT/Exam/Default.aspx"
[ "${1:-}" = --background ] && exit 0
trap 'stop; exit 0' INT TERM
wait
