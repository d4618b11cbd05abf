#!/bin/sh
# Starts the RCT Console (WinSD9/WinSD9.exe) under Mono.
# - builds it with the .NET SDK when the program is missing or a source changed since the last build
#   made here;
# - lays the program's data files (Configuration/ of the build) into the documents folder,
#   $HOME/Contoso Instruments/RCT Console/Configuration/, where the program reads them, for each
#   file that is absent there (files already there, with the user's settings, are kept);
# - starts an Xvfb display when DISPLAY is not set (and stops it when the program ends);
# - runs WinSD9.exe with MONO_IOMAP=all (the program builds its paths with backslashes) and
#   MONO_HELP_VIEWER set to the help viewer stand-in (stubs/helpviewer), which F1 starts.
# Arguments are handed on to the program (e.g. an item list file to open).
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
OUT="$ROOT/WinSD9/bin/Debug"
EXE="$OUT/WinSD9.exe"
STAMP="$OUT/.start-build"

if [ ! -f "$EXE" ] || [ ! -f "$STAMP" ] || [ -n "$(find "$ROOT"/*/src "$ROOT"/*/config "$ROOT"/*/help "$ROOT"/*/*.csproj "$ROOT/stubs" "$ROOT/Directory.Build.props" \
        -name bin -prune -o -name obj -prune -o -type f -newer "$STAMP" -print 2>/dev/null | head -n 1)" ]; then
    dotnet build "$ROOT/WinSD9/WinSD9.csproj"
    touch "$STAMP"
fi

CONFIG="$HOME/Contoso Instruments/RCT Console/Configuration"
mkdir -p "$CONFIG"
for f in "$OUT/Configuration/"*; do
    [ -e "$CONFIG/$(basename "$f")" ] || cp -r "$f" "$CONFIG/"
done

XVFB_PID=
if [ -z "$DISPLAY" ]; then
    N=90
    while [ -e "/tmp/.X$N-lock" ]; do N=$((N + 1)); done
    Xvfb ":$N" -screen 0 1280x1024x24 >/dev/null 2>&1 &
    XVFB_PID=$!
    export DISPLAY=":$N"
    sleep 1
fi

export MONO_IOMAP=all
export MONO_HELP_VIEWER="$ROOT/stubs/helpviewer/helpviewer"
# With a device stand-in running (stubs/txmdevice, stubs/scale), its pty shim lets Mono open the pty as a port.
[ -f "${RCT_PTYSHIM:-/tmp/rct-ptyshim.so}" ] && export LD_PRELOAD="${RCT_PTYSHIM:-/tmp/rct-ptyshim.so}"
status=0
mono "$EXE" "$@" || status=$?
[ -z "$XVFB_PID" ] || kill "$XVFB_PID"
exit $status
