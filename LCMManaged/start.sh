#!/bin/sh
# Starts the program (built first when it is not) with the stand-ins and the shipped settings.
#   LCMManaged/start.sh [state-folder]
# State folder of the stand-ins: the argument, else $LCM_STATE_DIR, else ~/.lcm-state.
# Registry: $MONO_REGISTRY_PATH, else <state-folder>/registry; seeded from LCMManaged/registry
# when it holds no settings yet. Runs on $DISPLAY, under xvfb-run when there is none.
here=$(cd "$(dirname "$0")" && pwd)
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a "$0" "$@"
fi
exe=""
[ -f "$here/bin/Debug/net48/LCMManaged.exe" ] || dotnet build "$here/../LCM.sln" >&2 || exit 1
for c in Debug Release; do
    [ -z "$exe" ] && [ -f "$here/bin/$c/net48/LCMManaged.exe" ] && exe="$here/bin/$c/net48/LCMManaged.exe"
done
LCM_STATE_DIR=${1:-${LCM_STATE_DIR:-$HOME/.lcm-state}}
mkdir -p "$LCM_STATE_DIR"
LCM_STATE_DIR=$(cd "$LCM_STATE_DIR" && pwd)
MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-$LCM_STATE_DIR/registry}
if [ ! -d "$MONO_REGISTRY_PATH/LocalMachine" ]; then
    mkdir -p "$MONO_REGISTRY_PATH"
    cp -R "$here/registry/LocalMachine" "$MONO_REGISTRY_PATH/"
fi
bin=$(dirname "$exe")
LD_LIBRARY_PATH="$bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export LCM_STATE_DIR MONO_REGISTRY_PATH LD_LIBRARY_PATH
cd "$bin" && exec mono "$exe"
