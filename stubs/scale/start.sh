#!/bin/sh
# Starts the stand-in for the calibrator's scale (Cubis / IFM 9840) on a serial port: a socat
# pseudo-terminal pair, scale.py on the device end, and prints the port path the program must use.
#   stubs/scale/start.sh [scale.py options, e.g. --unit kg --rate 0.05 --until 1.5]
#   stubs/scale/start.sh stop
# A fresh start removes the control file and begins from the options given.
# Environment: RCT_SCALE_PORT (program end, default /tmp/rct-scale-app), RCT_SCALE_DEV (device
# end, default /tmp/rct-scale-dev), RCT_SCALE_CONTROL (control file, default /tmp/rct-scale.ctl),
# RCT_PTYSHIM (where the pty shim library is built, default /tmp/rct-ptyshim.so).
# Log: /tmp/rct-scale.log; process ids: /tmp/rct-scale.pids.
here=$(cd "$(dirname "$0")" && pwd)
port=${RCT_SCALE_PORT:-/tmp/rct-scale-app}
dev=${RCT_SCALE_DEV:-/tmp/rct-scale-dev}
control=${RCT_SCALE_CONTROL:-/tmp/rct-scale.ctl}
shim=${RCT_PTYSHIM:-/tmp/rct-ptyshim.so}
pids=/tmp/rct-scale.pids

if [ -f "$pids" ]; then
    for pid in $(cat "$pids"); do kill "$pid" 2>/dev/null; done
    rm -f "$pids"
fi
[ "$1" = stop ] && exit 0

# Mono's SerialPort.Open needs modem lines and parity a pty lacks; the shim answers for them.
[ -f "$shim" ] || gcc -shared -fPIC -o "$shim" "$here/../txmdevice/ptyshim.c" -ldl || exit 1

rm -f "$port" "$dev" "$control"
socat pty,raw,echo=0,link="$port" pty,raw,echo=0,link="$dev" 2>/tmp/rct-scale.log &
echo $! > "$pids"
i=0
while [ ! -e "$port" ] || [ ! -e "$dev" ]; do
    i=$((i + 1)); [ $i -gt 50 ] && { echo "socat made no pty" >&2; exit 1; }
    sleep 0.1
done
python3 "$here/scale.py" --port "$dev" --control "$control" "$@" 2>>/tmp/rct-scale.log &
echo $! >> "$pids"

echo "Scale stand-in ready. Port for the program: $port"
echo "Set it as the scale's PortName (Settings Scales/Scale PortName=\"$port\"),"
echo "and run mono with LD_PRELOAD=$shim"
