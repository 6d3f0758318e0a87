#!/usr/bin/env bash
# Builds and starts the site (README.md, Start). Usage: ./start.sh [data.sql ...]
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/src/BusMapProject.csproj"
dotnet build "$here/stubs/SqlServer/SqlServer.csproj"
trap 'kill $(jobs -p) 2>/dev/null' EXIT
mono "$here/stubs/SqlServer/bin/SqlServer.exe" 14330 "$here/src/Database/BUS_demo.sql" "$@" &
fastcgi-mono-server4 /applications=/:"$here/src" /socket=tcp:127.0.0.1:9088 &
nginx -p "$here" -c nginx.conf &
echo "The site: http://127.0.0.1:8088/Default.aspx"
wait
