#!/usr/bin/env bash
# Builds Toxic3 and starts the SQL Server stand-in, fastcgi-mono-server4 and nginx; stops them all when it ends.
set -e
cd "$(dirname "$0")"
dotnet build src/Toxic3.csproj -nologo -v q
dotnet build stubs/SqlServer -nologo -v q
trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT
trap exit INT TERM
dotnet stubs/SqlServer/bin/SqlServer.dll db/schema.sql db/sample.sql &
MONO_IOMAP=all fastcgi-mono-server4 --applications "/Toxic3:$PWD/src" --socket=tcp:127.0.0.1:9000 &
nginx -c "$PWD/nginx.conf" &
echo "Toxic3: http://127.0.0.1:8080/Toxic3/Junk_Accept.aspx"
wait
