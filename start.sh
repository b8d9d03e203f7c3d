#!/usr/bin/env bash
# Starts the server stand-in, then the game; the game reads the player's commands from standard input.
cd "$(dirname "$0")"
[ -d stubs/server/node_modules ] || npm ci --prefix stubs/server --no-audit --no-fund >/dev/null
port=$(sed -nE 's#.*:([0-9]+)/?$#\1#p' <<<"${GAME_SERVER:-http://127.0.0.1:4567}")
node stubs/server/server.js "${port:-4567}" ${SERVER_FLAGS:-} > "${SERVER_LOG:-/tmp/footballquiz-server.log}" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
dotnet run --project Game.csproj -- "$@"
