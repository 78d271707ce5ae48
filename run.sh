#!/bin/bash
# Starts the stand-ins (back end, IM + image server, QQ client) and then the program under Mono, signed in with
# an account the stand-in command created:
#   mono stubs/bin/Debug/net48/JiHuaStubs.exe adduser <name> <password> User 1
#   ./run.sh <name> <password>
# Without a display ($DISPLAY empty) the program runs on a virtual one (Xvfb). The stand-ins keep their data in stubs/data
# and stop when the program ends.
set -e
cd "$(dirname "$0")"
if [ $# -lt 2 ]; then
  echo "usage: ./run.sh <user name> <password>" >&2
  exit 2
fi
[ -f bin/Debug/net48/JiHuaClient.exe ] || dotnet build JiHuaClient.csproj -nologo -v q
[ -f stubs/bin/Debug/net48/JiHuaStubs.exe ] || dotnet build stubs/Stubs.csproj -nologo -v q
export MONO_IOMAP=all
stubs="mono stubs/bin/Debug/net48/JiHuaStubs.exe"
pids=""
mkdir -p stubs/data
trap 'for p in $pids; do kill $p 2>/dev/null || true; done' EXIT
for cmd in backend im qq; do
  $stubs $cmd --data stubs/data > "stubs/data/$cmd.log" 2>&1 &
  pids="$pids $!"
done
# wait for the back end (18080), the IM server (8201) and the QQ client (18091) to listen
for port in 18080 8201 18091; do
  for i in $(seq 1 100); do
    (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break
    sleep 0.1
  done
done
if [ -z "$DISPLAY" ]; then
  # no display: a virtual one (Xvfb) for the program's windows
  n=90
  while [ -e /tmp/.X$n-lock ]; do n=$((n + 1)); done
  Xvfb :$n -screen 0 1280x800x24 -noreset > /dev/null 2>&1 &
  pids="$pids $!"
  export DISPLAY=:$n
  sleep 1
fi
mono bin/Debug/net48/JiHuaClient.exe "$1" "$2"
# a return to sign-in (the server ended the session) starts the program again: the stand-ins stay while it runs
while pgrep -f "JiHuaClient.exe $1 " > /dev/null; do
  sleep 1
done
