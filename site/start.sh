#!/usr/bin/env bash
# Builds the site, then serves it on http://127.0.0.1:54679/: Debian's fastcgi-mono-server4 on the site folder
# (Sylavel) and nginx in front of it (site/nginx.conf). "site/start.sh stop" stops both.
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"
run="$root/site/run"
if [ -f "$run/nginx.pid" ]; then nginx -p "$root/" -c site/nginx.conf -s stop 2>/dev/null || true; fi
if [ -f "$run/fastcgi.pid" ]; then kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true; rm -f "$run/fastcgi.pid"; fi
[ "${1:-}" = "stop" ] && exit 0
dotnet build "$root/Sylavel/Sylavel.csproj" -nologo -v q
mkdir -p "$run"
nohup fastcgi-mono-server4 /applications=/:"$root/Sylavel" /socket=tcp:127.0.0.1:9054 \
    > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -p "$root/" -c site/nginx.conf
for _ in $(seq 1 60); do
    curl -sf -o /dev/null "http://127.0.0.1:54679/Login" && break
    sleep 1
done
echo "Sylavel is at http://127.0.0.1:54679/ (sign in at /Login; back office at /Sylavel/index)"
