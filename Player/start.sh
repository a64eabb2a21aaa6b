#!/usr/bin/env bash
# The one start: builds, starts the server stand-in on 8330 (where Resources/BuildDefintion.xml points the game),
# runs the player with the arguments given (default: --seconds 20), then stops the server.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Acier.sln
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --port 8330 --data 004_Assets/ServerData &
server=$!
trap 'kill $server 2>/dev/null; wait $server 2>/dev/null || true' EXIT
# The server makes the generated data at its start, then listens.
until (exec 3<>/dev/tcp/127.0.0.1/8330) 2>/dev/null; do
	kill -0 $server
	sleep 0.5
done
[ $# -gt 0 ] || set -- --seconds 20
# The new server knows no account yet: without --data the player starts as a new player in a new folder.
[[ " $* " == *" --data "* ]] || set -- "$@" --data "$(mktemp -d)"
dotnet run --no-build --project Player -- "$@"
