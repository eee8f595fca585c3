#!/usr/bin/env bash
# Builds the library into the example site and serves it on http://127.0.0.1:8080/ (nginx + fastcgi-mono-server4).
set -euo pipefail
site="$(cd "$(dirname "$0")" && pwd)"
dotnet build "$site/../../src/Barcode.csproj" -o "$site/bin"
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 &
trap 'kill $!' EXIT
nginx -p "$site/" -c nginx.conf
