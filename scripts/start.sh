#!/bin/bash
# Starts the program here: PostgreSQL, the database tvams (made from db/ when absent), then
# TVAMS.exe under Mono (on the X display in DISPLAY, or on a new Xvfb display when there is none).
set -e
cd "$(dirname "$0")/.."
bash scripts/install.sh
bash db/setup.sh tvams
dotnet build src/TVAMS.csproj -c Release -nologo -v q
if [ -n "$DISPLAY" ]; then
  MONO_IOMAP=all mono src/bin/Release/net48/TVAMS.exe
else
  MONO_IOMAP=all xvfb-run -a mono src/bin/Release/net48/TVAMS.exe
fi
