#!/usr/bin/env bash
# Builds, starts the game server stand-in on 127.0.0.1:8642, waits until its log (emptied first) says it listens, then runs the host,
# which reads the player's commands from standard input; the server logs to /tmp/gangwar-server.log and stops when the host ends.
set -e
cd "$(dirname "$0")"
dotnet build GangWarSlots.slnx -v q -nologo > /tmp/gangwar-build.log || { cat /tmp/gangwar-build.log; exit 1; }
> /tmp/gangwar-server.log
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 8642 > /tmp/gangwar-server.log &
trap 'kill $!' EXIT
until grep -q '^Game server stand-in on' /tmp/gangwar-server.log; do sleep 0.2; done
dotnet example/bin/Debug/net10.0/Example.dll
