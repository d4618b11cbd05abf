#!/bin/sh
# Starts the stand-in for a BrivaNo transmitter on a serial port: a socat pseudo-terminal pair,
# txmdevice.py on the device end, and prints the port path the program must use.
#   stubs/txmdevice/start.sh [BrivaNo.xml] [txmdevice.py options, e.g. --endian little]
#   stubs/txmdevice/start.sh stop
# A fresh start removes the control file and begins from the XML values.
# Environment: RCT_TXM_PORT (program end, default /tmp/rct-txm-app), RCT_TXM_DEV (device end,
# default /tmp/rct-txm-dev), RCT_TXM_CONTROL (control file, default /tmp/rct-txm.ctl),
# RCT_PTYSHIM (where the pty shim library is built, default /tmp/rct-ptyshim.so).
# Log: /tmp/rct-txm.log; process ids: /tmp/rct-txm.pids.
here=$(cd "$(dirname "$0")" && pwd)
port=${RCT_TXM_PORT:-/tmp/rct-txm-app}
dev=${RCT_TXM_DEV:-/tmp/rct-txm-dev}
control=${RCT_TXM_CONTROL:-/tmp/rct-txm.ctl}
shim=${RCT_PTYSHIM:-/tmp/rct-ptyshim.so}
pids=/tmp/rct-txm.pids

if [ -f "$pids" ]; then
    for pid in $(cat "$pids"); do kill "$pid" 2>/dev/null; done
    rm -f "$pids"
fi
[ "$1" = stop ] && exit 0

config=${1:-$here/../../BrivaNo/config/BrivaNo.xml}
[ $# -gt 0 ] && shift

# Mono's SerialPort.Open sets RTS through ioctls a pty refuses; the shim answers them (see ptyshim.c).
[ -f "$shim" ] || gcc -shared -fPIC -o "$shim" "$here/ptyshim.c" -ldl || exit 1

rm -f "$port" "$dev" "$control"
socat pty,raw,echo=0,link="$port" pty,raw,echo=0,link="$dev" 2>/tmp/rct-txm.log &
echo $! > "$pids"
i=0
while [ ! -e "$port" ] || [ ! -e "$dev" ]; do
    i=$((i + 1)); [ $i -gt 50 ] && { echo "socat made no pty" >&2; exit 1; }
    sleep 0.1
done
python3 "$here/txmdevice.py" --port "$dev" --config "$config" --control "$control" "$@" 2>>/tmp/rct-txm.log &
echo $! >> "$pids"

echo "Transmitter stand-in ready. Port for the program: $port"
echo "Set it as the transmitter's Port in winsd9.xml (Settings/RecentTransmitters/TXM Port=\"$port\"),"
echo "turn Simulation off, and run mono with LD_PRELOAD=$shim"
