#!/usr/bin/env bash
# Starts the program on the stand-ins (see env.sh). A first start gets a settings file that
# points the proxy at the product API stand-in and the SMTP server at this machine.
set -e
cd "$(dirname "$0")/.."
dotnet build src/amazoh.csproj -v q -nologo
. stubs/env.sh
bin=src/bin/Debug/net48
[ -f $bin/amazoh.ini ] || printf '[Network]\nProxy=%s\nSMTP=127.0.0.1\n' "$AMAZOH_PROXY" >$bin/amazoh.ini
mono "$bin/amazoh.exe"
