#!/usr/bin/env python3
"""Stand-in for the calibrator's balance (a Sartorius Cubis or an Interface Model 9840) on a
serial line (the real scales can't be had here).

It sits on one end of a socat pseudo-terminal pair, keeps a gross weight and a tare, and answers
the frames that 002's WSD9ScaleCubis and WSD9ScaleIFM9840 send:

Cubis:    ESC 'P' CR LF             -> "+    1234.56 g  " CR LF  (net weight in --unit)
          ESC 'T' CR LF             -> no answer; tare = gross weight
IFM 9840: '@' AAA 'V' '00' UU R CR  -> the command echoed, then R times "@AAA Load A 12.34567 lb" CR
                                       (UU: 00 lb, 01 kg, 09 g)
          '@' AAA 'R1000000' CR     -> the command echoed, then "@AAA Reset Tare A" CR; tare = gross
          (AAA the scale address, --address, default 1; other addresses get no answer)

The weight changes by a simple rule: it moves at `rate` kg/s (filling > 0, emptying < 0) until it
reaches `until` (filling) or 0 (emptying), plus `noise` kg of random scatter per reading.
A control file (--control) holds lines "weight=KG", "rate=KG_PER_S", "until=KG", "noise=KG",
"tare=KG"; it is read again whenever it changes.
"""
import argparse
import os
import random
import select
import sys
import termios
import time
import tty

ESC, CR, LF = 0x1B, 0x0D, 0x0A
KG_PER_LB = 0.45359237
UNITS = {"00": "lb", "01": "kg", "09": "g"}
DECIMALS = {"g": 2, "kg": 5, "lb": 5}


def log(text):
    sys.stderr.write(time.strftime("%H:%M:%S ") + text + "\n")
    sys.stderr.flush()


class Scale:
    def __init__(self, args):
        self.weight = args.weight
        self.rate = args.rate
        self.until = args.until
        self.noise = args.noise
        self.tare = 0.0
        self.unit = args.unit
        self.address = args.address
        self.kind = args.type
        self.stamp = time.time()

    def advance(self):
        now = time.time()
        step = self.rate * (now - self.stamp)
        self.stamp = now
        if step > 0:
            self.weight = min(self.weight + step, max(self.until, self.weight))
        elif step < 0:
            self.weight = max(self.weight + step, min(0.0, self.weight))

    def net(self, unit):
        self.advance()
        kg = self.weight - self.tare + (random.uniform(-self.noise, self.noise) if self.noise else 0.0)
        return {"g": kg * 1000.0, "kg": kg, "lb": kg / KG_PER_LB}[unit]

    def set(self, line):
        key, _, value = line.partition("=")
        key = key.strip()
        if key not in ("weight", "rate", "until", "noise", "tare"):
            return False
        self.advance()
        setattr(self, key, float(value))
        return True

    def cubis(self, command):
        if command == b"P":
            value = self.net(self.unit)
            sign = "-" if value < 0 else "+"
            return ("%s%10.*f %-3s\r\n" % (sign, DECIMALS[self.unit], abs(value), self.unit)).encode()
        if command == b"T":
            self.advance()
            self.tare = self.weight
        return None

    def ifm(self, frame):
        text = frame.decode("latin-1")
        if len(text) < 6 or not text[1:4].isdigit() or int(text[1:4]) != self.address:
            return None
        head = "@%03d " % self.address
        if text[4] == "V" and text[5:7] == "00" and text[7:9] in UNITS:
            unit = UNITS[text[7:9]]
            repeat = max(1, int(text[9:-1] or "1"))
            lines = "".join("%sLoad A %.*f %s\r" % (head, DECIMALS[unit], self.net(unit), unit) for _ in range(repeat))
            return frame + lines.encode()
        if text[4] == "R" and text[5:-1] == "1000000":
            self.advance()
            self.tare = self.weight
            return frame + (head + "Reset Tare A\r").encode()
        return None


def main():
    parser = argparse.ArgumentParser(description="Cubis / IFM 9840 scale stand-in on a pty")
    parser.add_argument("--port", required=True, help="device end of the pty pair")
    parser.add_argument("--type", choices=("any", "cubis", "ifm9840"), default="any")
    parser.add_argument("--unit", choices=("g", "kg", "lb"), default="g", help="Cubis display unit")
    parser.add_argument("--address", type=int, default=1, help="IFM 9840 scale address")
    parser.add_argument("--weight", type=float, default=0.0, help="gross weight in kg")
    parser.add_argument("--rate", type=float, default=0.0, help="kg/s, > 0 filling, < 0 emptying")
    parser.add_argument("--until", type=float, default=2.0, help="kg where filling stops")
    parser.add_argument("--noise", type=float, default=0.0, help="kg of scatter per reading")
    parser.add_argument("--control", default=None, help="file of weight=/rate=/until=/noise=/tare= lines")
    args = parser.parse_args()

    scale = Scale(args)
    fd = os.open(args.port, os.O_RDWR | os.O_NOCTTY)
    tty.setraw(fd)
    attrs = termios.tcgetattr(fd)
    attrs[3] &= ~termios.ECHO
    termios.tcsetattr(fd, termios.TCSANOW, attrs)
    log("scale: %s, %.5f kg, on %s" % (args.type, scale.weight, args.port))

    buf, last_rx, control_stamp = b"", 0.0, None
    while True:
        ready, _, _ = select.select([fd], [], [], 0.05)
        now = time.time()
        if ready:
            try:
                chunk = os.read(fd, 4096)
            except OSError:
                chunk = b""
            if not chunk:
                log("scale: port closed")
                break
            buf, last_rx = buf + chunk, now
        elif buf and now - last_rx > 0.5:
            log("drop %r" % buf)
            buf = b""
        while buf:
            answer, used = None, 1
            if buf[0] == ESC:
                if b"\r\n" not in buf:
                    break
                used = buf.index(b"\r\n") + 2
                if scale.kind != "ifm9840":
                    answer = scale.cubis(buf[1:used - 2])
            elif buf[0] == ord("@"):
                if b"\r" not in buf:
                    break
                used = buf.index(b"\r") + 1
                if scale.kind != "cubis":
                    try:
                        answer = scale.ifm(buf[:used])
                    except ValueError:
                        answer = None
            if used > 1:
                log("rx %r -> %r" % (buf[:used], answer))
            buf = buf[used:]
            if answer:
                os.write(fd, answer)
        if args.control and os.path.exists(args.control):
            stamp = os.stat(args.control).st_mtime_ns
            if stamp != control_stamp:
                control_stamp = stamp
                with open(args.control) as f:
                    for line in f:
                        try:
                            ok = scale.set(line)
                        except ValueError:
                            ok = False
                        if line.strip():
                            log("control %s %s" % (line.strip(), "set" if ok else "(ignored)"))


if __name__ == "__main__":
    main()
