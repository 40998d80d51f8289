#!/usr/bin/env bash
# Builds the manager, starts the stand-ins it talks to (README.md) and opens it under Mono;
# Xvfb stands in for a display when none is set. The stand-ins stop when the manager closes.
set -e
cd "$(dirname "$0")"
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a -s "-screen 0 1280x1024x24" "$0" "$@"
fi
dotnet build src/AgentManager.csproj -nologo -v q
out=src/bin/Debug/net48
bash stubs/host/setup.sh
pids=()
trap 'kill "${pids[@]}" 2>/dev/null' EXIT
python3 -u stubs/QRemoteAPI/QRemoteAPI.py --config "$out/AgentManager.exe.config" & pids+=($!)
python3 -u stubs/nas/nas_standin.py & pids+=($!)
python3 -u stubs/vcenter/vcenter_standin.py & pids+=($!)
cd "$out" && MONO_IOMAP=all mono AgentManager.exe
