#!/usr/bin/env bash
# Installs what the program and its tests need, builds, starts the stand-ins and runs all tests.
set -e
cd "$(dirname "$0")/../.."
if ! command -v mono >/dev/null || ! command -v Xvfb >/dev/null; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb fonts-ipafont-gothic
fi
. stubs/env.sh
dotnet test tests/amazoh.Tests --blame-hang-timeout 5m --blame-hang-dump-type none
