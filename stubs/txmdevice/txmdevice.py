#!/usr/bin/env python3
"""Stand-in for a BrivaNo flow transmitter on a serial line (the real device can't be had here).

It sits on one end of a socat pseudo-terminal pair and answers, from item values it keeps
(seeded from the SimValue of each variable in a BrivaNo.xml), the frames that 002's
WSD9ProtocolSyrinexMassmeter and WSD9ProtocolModBus build:

Syrinex (ASCII, SOH=0x01 ... CR=0x0D, address as chr(0x30+address)):
  read     SOH a 'A' II B CR         -> SOH a EE II b <data> CR
  write    SOH a 'W' II B <data> CR  -> the same answer as a read, with the stored value
  display  SOH a 'D' CR              -> SOH a EE CC LL <status char><79 text chars> CR
  logger   SOH a 'M' XXXX CR         -> raw bytes: 0000 -> 16384 bytes (512 records of 8 floats,
           big-endian: time, items 184 183 185 60 65 33 30), FFFF -> sample counter (2 bytes,
           big-endian), any other word N -> starts a session of N samples per record (2 bytes)
  (II item low byte hex, B bank hex as sent, b bank as chr(0x30+bank), EE error byte hex;
   data: byte 2 / uint 4 / ulong 8 hex digits, float 8 hex digits of the little-endian IEEE
   bytes, errhist 14 chars DDMMYYhhmmssEE, string its Length (var 0) or Decimals characters)
ModBus RTU (CRC-16 0xA001, low byte first):
  read   a 03 hi lo nH nL crc          -> a 03 nbytes <data> crc
  write  a 10 hi lo nH nL nb <data> crc -> a 10 hi lo nH nL crc
  (register = item ID; byte 2 bytes [0,v], uint 2 big-endian, ulong/float 4 bytes big-endian or
   word-swapped (--endian little), errhist 7 BCD bytes, string raw bytes; 0x8000 x 43 = display
   00 EE 00 CC 00 LL + 80 chars;
   4710.. floats / 4726.. ulongs = values of the items chosen by user params 700..707;
   unknown register -> exception a (fn|0x80) 02 crc)
Display: error 00, cursor FF (hidden), LEDs green on (03), red on (30) while status item 11 has
bit 0x40; rows: the shown item's title, its value and unit, its ID and place, the last key.
Keys written to item 17 move the display through the items (Up/Down, long = 10 steps, Menu =
first item). A control file (--control) holds lines "ITEM[.VAR]=VALUE" that set kept values.
"""
import argparse
import os
import random
import select
import struct
import sys
import termios
import time
import tty
import xml.etree.ElementTree as ET

SOH, CR = 0x01, 0x0D
KEYBOARD_ITEM = 17
ADDRESS_ITEM = 1
LOGGER_ITEMS = (184, 183, 185, 60, 65, 33, 30)
LOGGER_RECORDS = 512
DISPLAY_REGISTER = 0x8000
HOME_FLOAT, HOME_ULONG, HOME_USER = 4710, 4726, 700
HEX_LEN = {"byte": 2, "uint": 4, "ulong": 8, "float": 8, "errhist": 14}
BIN_LEN = {"byte": 2, "uint": 2, "ulong": 4, "float": 4, "errhist": 7}


def log(text):
    sys.stderr.write(time.strftime("%H:%M:%S ") + text + "\n")
    sys.stderr.flush()


def crc16(data):
    crc = 0xFFFF
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return crc


class Var:
    def __init__(self, node, item, types):
        self.id = int(node.get("ID", "0"))
        self.title = node.get("Title", "")
        self.decimals = int(node.get("Decimals", "0") or 0)
        self.list = node.get("List", "")
        self.unit = (node.get("Dimension", "0"), node.get("Unit", "0"))
        self.type, fields = types.get(int(node.get("DataType", "0") or 0), ("byte", []))
        # As 002's GetCommLength: the widths of the type's fields, string widths from the item.
        self.fields = fields or [self.type]
        self.width = item.length if self.id == 0 else self.decimals
        self.deviation = float(node.get("SimDevMax", "0") or 0) if node.get("SimMode") == "Deviation" else 0.0
        self.value = self.parse(node.get("SimValue", "0"))

    def parse(self, text):
        try:
            if self.type in ("byte", "uint", "ulong"):
                return int(float(text))
            if self.type == "float":
                return float(text)
        except ValueError:
            return 0
        if self.type == "errhist":
            return text if len(text) == 14 and text.isalnum() else "0" * 14
        return text

    def current(self):
        if self.deviation and self.type == "float":
            return self.value + random.uniform(-self.deviation, self.deviation)
        return self.value

    def hex_len(self):
        return sum(HEX_LEN.get(f, self.width) for f in self.fields)

    def bin_len(self):
        return sum(BIN_LEN.get(f, self.width) for f in self.fields)

    # Syrinex text encoding
    def to_text(self):
        n, v = self.hex_len(), self.current()
        if self.type == "float":
            return struct.pack("<f", v).hex().upper()
        if self.type in HEX_LEN and self.type != "errhist":
            return ("%0*X" % (n, int(v) & ((1 << (4 * n)) - 1)))[-n:]
        return str(v).ljust(n)[:n]

    def from_text(self, text):
        if self.type == "float":
            self.value = struct.unpack("<f", bytes.fromhex(text[:8]))[0]
        elif self.type in ("byte", "uint", "ulong"):
            self.value = int(text, 16)
        else:
            self.value = text.rstrip() if self.type == "string" else text

    # ModBus binary encoding
    def to_bytes(self, endian):
        v = self.current()
        if self.type == "byte":
            return bytes([0, int(v) & 0xFF])
        if self.type == "uint":
            return struct.pack(">H", int(v) & 0xFFFF)
        if self.type in ("ulong", "float"):
            b = struct.pack(">I", int(v) & 0xFFFFFFFF) if self.type == "ulong" else struct.pack(">f", v)
            return b if endian == "big" else b[2:4] + b[0:2]
        if self.type == "errhist":
            t = self.value  # DDMMYYhhmmssEE -> BCD month, day, year, hour, minute, second, index
            digits = [t[2:4], t[0:2], t[4:6], t[6:8], t[8:10], t[10:12]]
            return bytes(int(d, 16) for d in digits) + bytes([int(t[12:14], 16)])
        return str(v).encode("latin-1", "replace").ljust(self.bin_len(), b" ")[:self.bin_len()]

    def from_bytes(self, data, endian):
        if self.type == "byte":
            self.value = data[1]
        elif self.type == "uint":
            self.value = struct.unpack(">H", data[:2])[0]
        elif self.type in ("ulong", "float"):
            b = data[:4] if endian == "big" else data[2:4] + data[0:2]
            self.value = struct.unpack(">I" if self.type == "ulong" else ">f", b)[0]
        elif self.type == "errhist" and not any(data):
            self.value = "0" * 14  # the program writes an all-zero entry to clear it
        elif self.type == "string":
            self.value = data.rstrip(b"\0 ").decode("latin-1")


class Item:
    def __init__(self, node, types):
        self.id = int(node.get("ID"))
        self.length = int(node.get("Length", "0") or 0)
        self.vars = [Var(v, self, types) for v in node.iter("var")]

    def sent_vars(self):
        # As 002's ConvertAnswer/ConvertCommand: one variable is sent alone, else 1..n-1.
        return self.vars if len(self.vars) == 1 else [v for v in self.vars if v.id > 0]

    def to_text(self):
        return "".join(v.to_text() for v in self.sent_vars())

    def from_text(self, data):
        sent = self.sent_vars()
        for i, v in enumerate(sent):
            n = len(data) if i == len(sent) - 1 else v.hex_len()
            v.from_text(data[:n])
            data = data[n:]

    def to_bytes(self, endian):
        return b"".join(v.to_bytes(endian) for v in self.sent_vars())

    def from_bytes(self, data, endian):
        for v in self.sent_vars():
            n = v.bin_len()
            v.from_bytes(data[:n], endian)
            data = data[n:]


class Transmitter:
    def __init__(self, config, address, endian):
        root = ET.parse(config).getroot()
        types = {}
        for dt in root.iter("DataType"):
            types[int(dt.get("ID"))] = (dt.get("Type", "byte").lower().strip(),
                                        [f.get("Type", "").lower().strip() for f in dt.iter("Field")])
        self.items = {}
        for node in root.iter("Item"):
            item = Item(node, types)
            self.items[item.id] = item
        self.lists = {}
        for lst in root.iter("List"):
            self.lists[lst.get("ID")] = {int(e.get("ID")): e.get("Title", "") for e in lst.iter("Element")}
        self.units = {}
        for dim in root.iter("Dimension"):
            for unit in dim.iter("Unit"):
                self.units[(dim.get("ID"), unit.get("ID"))] = unit.get("Title", "")
        self.fixed_address = address
        self.endian = endian
        self.page = 0
        self.last_key = 0
        self.logger_start = None
        self.logger_period = 0.0
        self.logger_records = []

    @property
    def address(self):
        if self.fixed_address is not None:
            return self.fixed_address
        item = self.items.get(ADDRESS_ITEM)
        return int(item.vars[0].value) if item else 1

    def value(self, item_id, default=0):
        item = self.items.get(item_id)
        return item.vars[0].current() if item else default

    def set_value(self, spec):
        key, _, text = spec.partition("=")
        item_id, _, var_id = key.strip().partition(".")
        item = self.items.get(int(item_id))
        var = [v for v in item.vars if v.id == int(var_id or 0)][0] if item else None
        if var is None:
            return False
        var.value = var.parse(text.strip())
        self.after_write(item)
        return True

    def after_write(self, item):
        if item.id == KEYBOARD_ITEM:
            self.key(int(item.vars[0].value))

    # remote display
    def pages(self):
        return sorted(i for i in self.items if i != KEYBOARD_ITEM)

    def key(self, code):
        self.last_key = code
        step = 10 if code & 0x80 else 1
        pages = len(self.pages())
        if code & 0x01:
            self.page = (self.page - step) % pages
        elif code & 0x02:
            self.page = (self.page + step) % pages
        elif code & 0x08:
            self.page = 0

    def display_rows(self):
        pages = self.pages()
        item = self.items[pages[self.page % len(pages)]]
        var = item.sent_vars()[0]
        value = var.current()
        if var.type == "float":
            text = "%.*f" % (var.decimals, value)
        elif var.list and var.list in self.lists and isinstance(value, int):
            text = self.lists[var.list].get(value, str(value))
        else:
            text = str(value).strip()
        text = (text + " " + self.units.get(var.unit, "")).strip()
        return [item.vars[0].title[:19].ljust(19), text[:20].rjust(20),
                ("Item %d" % item.id).ljust(12) + ("%d/%d" % (self.page + 1, len(pages))).rjust(8),
                ("Key %02X" % self.last_key).ljust(20)]

    def display_bytes(self):
        status = int(self.value(11, 0))
        leds = 0x03 | (0x30 if status & 0x40 else 0)
        text = " " + "".join(self.display_rows())
        return 0, 0xFF, leds, text.encode("latin-1", "replace").replace(b"\r", b"?")

    # data logger
    def logger_count(self):
        if self.logger_start is None:
            return 0
        done = int((time.time() - self.logger_start) / self.logger_period) if self.logger_period else 0
        done = min(done, LOGGER_RECORDS)
        while len(self.logger_records) < done:
            n = len(self.logger_records)
            self.logger_records.append([n * self.logger_period] + [self.value(i) for i in LOGGER_ITEMS])
        return done

    def logger(self, word):
        if word == 0x0000:
            self.logger_count()
            data = b"".join(struct.pack(">8f", *r) for r in self.logger_records)
            return data.ljust(LOGGER_RECORDS * 32, b"\0")
        if word != 0xFFFF:
            freq = float(self.value(60, 0)) or 1.0
            self.logger_start = time.time()
            self.logger_period = word * 2.0 / freq
            self.logger_records = []
        return struct.pack(">H", self.logger_count())

    # Syrinex
    def syrinex(self, frame):
        if len(frame) < 4 or frame[1] - 0x30 != self.address:
            return None
        letter, rest = chr(frame[2]), frame[3:-1].decode("latin-1")
        head = bytes([SOH, frame[1]])
        if letter == "D":
            err, cursor, leds, text = self.display_bytes()
            return head + ("%02X%02X%02X" % (err, cursor, leds)).encode() + text + bytes([CR])
        if letter == "M":
            return self.logger(int(rest or "0", 16) & 0xFFFF)
        if letter not in "AW" or len(rest) < 3:
            return None
        item, data = self.syrinex_item(letter, rest)
        if item is not None and letter == "W":
            item.from_text(data)
            self.after_write(item)
        item_id = item.id if item else int(rest[:2], 16) + int(rest[2], 16) * 256
        answer = "%02X%02X%s" % (0, item_id & 0xFF, chr(0x30 + item_id // 256))
        if item is not None:
            answer += item.to_text()
        return head + answer.encode("latin-1", "replace") + bytes([CR])

    def syrinex_item(self, letter, rest):
        low = int(rest[:2], 16)
        if letter == "A":
            return self.items.get(low + int(rest[2:], 16) * 256), ""
        # The bank is sent as one hex digit, or two from bank 16 on: take the reading whose
        # item exists and whose data has the item's length (text data may follow the one digit).
        found = None
        for width in (1, 2):
            digits = rest[2:2 + width]
            if len(digits) < width or any(c not in "0123456789ABCDEFabcdef" for c in digits):
                continue
            item = self.items.get(low + int(digits, 16) * 256)
            if item is not None:
                data = rest[2 + width:]
                if found is None or sum(v.hex_len() for v in item.sent_vars()) == len(data):
                    found = (item, data)
        return found or (None, "")

    # ModBus
    def modbus(self, frame):
        if crc16(frame[:-2]) != frame[-2] | frame[-1] << 8 or frame[0] != self.address:
            return None
        fn, reg, count = frame[1], frame[2] << 8 | frame[3], frame[4] << 8 | frame[5]
        if fn == 0x03:
            data = self.modbus_read(reg, count)
            if data is None:
                return self.modbus_exception(fn, 2)
            body = bytes([frame[0], fn, len(data)]) + data
        elif fn == 0x10:
            item = self.items.get(reg)
            if item is None:
                return self.modbus_exception(fn, 2)
            item.from_bytes(frame[7:7 + frame[6]], self.endian)
            self.after_write(item)
            body = frame[:6]
        else:
            return self.modbus_exception(fn, 1)
        crc = crc16(body)
        return body + bytes([crc & 0xFF, crc >> 8])

    def modbus_exception(self, fn, code):
        body = bytes([self.address, fn | 0x80, code])
        crc = crc16(body)
        return body + bytes([crc & 0xFF, crc >> 8])

    def modbus_read(self, reg, count):
        if reg == DISPLAY_REGISTER:
            err, cursor, leds, text = self.display_bytes()
            return bytes([0, err, 0, cursor, 0, leds]) + text[:2 * count - 6]
        if HOME_FLOAT <= reg < HOME_ULONG + 16:
            data = b""
            for r in range(reg, reg + count, 2):
                value = self.home_value(r)
                if r < HOME_ULONG:
                    b = struct.pack(">f", float(value))
                else:
                    b = struct.pack(">I", int(value) & 0xFFFFFFFF)
                data += b if self.endian == "big" else b[2:4] + b[0:2]
            return data[:2 * count]
        item = self.items.get(reg)
        if item is None:
            return None
        data = item.to_bytes(self.endian)
        if len(data) // 2 == count:
            return data  # also an odd-length item (errhist: 7 bytes for 3 registers)
        # Registers past the first item are filled from the items that follow it.
        nxt = reg + max(1, len(data) // 2)
        while len(data) < 2 * count:
            following = self.items.get(nxt)
            more = following.to_bytes(self.endian) if following else b"\0\0"
            data += more
            nxt += max(1, len(more) // 2)
        return data[:2 * count]

    def home_value(self, reg):
        slot = (reg - (HOME_FLOAT if reg < HOME_ULONG else HOME_ULONG)) // 2
        chooser = self.items.get(HOME_USER + slot)
        if chooser is None:
            return 0
        var = chooser.vars[0]
        title = self.lists.get(var.list, {}).get(int(var.value), "")
        digits = title.split(" ")[0]
        return self.value(int(digits)) if int(var.value) and digits.isdigit() else 0


def frame_complete(buf):
    """Length of the first whole frame in buf, 0 while it is incomplete."""
    if buf[0] == SOH and len(buf) > 1 and buf[1] >= 0x30:
        end = buf.find(bytes([CR]))
        return end + 1 if end >= 0 else 0
    if len(buf) >= 2 and buf[1] == 0x10:
        return 9 + buf[6] if len(buf) >= 7 and len(buf) >= 9 + buf[6] else 0
    return 8 if len(buf) >= 8 else 0


def main():
    parser = argparse.ArgumentParser(description="BrivaNo transmitter stand-in on a pty")
    parser.add_argument("--port", required=True, help="device end of the pty pair")
    parser.add_argument("--config", required=True, help="BrivaNo.xml to seed the item values")
    parser.add_argument("--address", type=int, default=None, help="com address (default: item 1)")
    parser.add_argument("--endian", choices=("big", "little"), default="big")
    parser.add_argument("--control", default=None, help="file of ITEM[.VAR]=VALUE lines")
    args = parser.parse_args()

    txm = Transmitter(args.config, args.address, args.endian)
    fd = os.open(args.port, os.O_RDWR | os.O_NOCTTY)
    tty.setraw(fd)
    attrs = termios.tcgetattr(fd)
    attrs[3] &= ~termios.ECHO
    termios.tcsetattr(fd, termios.TCSANOW, attrs)
    log("txmdevice: %d items, address %d, on %s" % (len(txm.items), txm.address, args.port))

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
                log("txmdevice: port closed")
                break
            buf, last_rx = buf + chunk, now
        elif buf and now - last_rx > 0.2:
            log("drop incomplete frame %s" % buf.hex())
            buf = b""
        n = frame_complete(buf) if buf else 0
        while n:
            frame, buf = buf[:n], buf[n:]
            syrinex = frame[0] == SOH and frame[1] >= 0x30
            try:
                answer = txm.syrinex(frame) if syrinex else txm.modbus(frame)
            except (ValueError, IndexError, struct.error) as ex:
                answer = None
                log("bad frame: %s" % ex)
            shown = (lambda b: repr(b[:100])) if syrinex and frame[2:3] != b"M" else (lambda b: b[:48].hex())
            log("rx %s -> %s" % (shown(frame), "(no answer)" if not answer else "%s (%d bytes)" % (shown(answer), len(answer))))
            view = memoryview(answer or b"")
            while view:
                select.select([], [fd], [])
                view = view[os.write(fd, view):]
            n = frame_complete(buf) if buf else 0
        if args.control and os.path.exists(args.control):
            stamp = os.stat(args.control).st_mtime_ns
            if stamp != control_stamp:
                control_stamp = stamp
                with open(args.control) as f:
                    for line in f:
                        if "=" in line:
                            try:
                                ok = txm.set_value(line)
                            except ValueError:
                                ok = False
                            log("control %s %s" % (line.strip(), "set" if ok else "(no such item)"))


if __name__ == "__main__":
    main()
