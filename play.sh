#!/usr/bin/env bash
# Starts the leaderboard stand-in on a loopback port, then the game with http_proxy pointed at it.
# Arguments go to the game: a seed, then a screen width and height.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build example -v q -nologo -clp:NoSummary
dotnet build stubs/Leaderboard -v q -nologo -clp:NoSummary
port=${LEADERBOARD_PORT:-5080}
dotnet stubs/Leaderboard/bin/Debug/net10.0/Leaderboard.dll --urls "http://127.0.0.1:$port" > leaderboard.log 2>&1 &
trap 'kill $!' EXIT
until grep -q "Now listening" leaderboard.log; do kill -0 $! || exit 1; sleep 0.2; done
http_proxy="http://127.0.0.1:$port" dotnet example/bin/Debug/net10.0/Example.dll "$@"
