#!/usr/bin/python3
"""Stand-in for the network oscilloscope that the waveform viewer (SampleNet) captures from.

A device can't be had here, so this plays its part on this machine:
- a command port (TCP, one command a line) that takes ":STOP" and
  ':FILE:SAVE:BINary:EXECUTE "<name>"' (short forms and any letter case too); the save command
  writes the acquired waveform as <root>/Flash_Mem/<name>.wdf, in the plain waveform file format
  that the WDF file-access stand-in (stubs/WdfAccessLibrary) reads;
- an FTP server (Debian's python3-pyftpdlib) serving <root>, with the login the viewer uses, from
  which the viewer fetches and deletes the saved file;
- the screen image commands of AutoCal's screenshot step: ":IMAGe:FORMat PNG" (the only format it
  makes), ":IMAGe:INFormation ON|OFF" (ON adds a band under the traces with a colour mark a
  channel; no text is drawn), ":IMAGe:EXECute" (draws the acquisition: grid, CH1 yellow, CH2 green)
  and ":IMAGe:SEND?", answered with that image as an IEEE 488.2 definite-length block
  "#<digits><length><PNG bytes>" and a newline.

The acquisition is a sine (CH1, volts) with an optional dip to a fraction of its amplitude, and
a current sine (CH2, amperes) in phase with it, sampled at --rate.

Usage: network_oscilloscope.py --port 42310 --root DIR [--host 127.0.0.1] [--ftp-port 21] ...
Prints "ready" on a line once both ports listen.
"""
import argparse
import math
import os
import re
import socketserver
import struct
import sys
import threading
import zlib

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

SAVE = re.compile(r'^:?FILE:SAVE:BIN(ARY)?:EXEC(UTE)?\s+"([^"]+)"\s*$', re.IGNORECASE)
STOP = re.compile(r'^:?STOP\s*$', re.IGNORECASE)
IMAGE_FORMAT = re.compile(r'^:?IMAG(E)?:FORM(AT)?\s+(\w+)\s*$', re.IGNORECASE)
IMAGE_INFO = re.compile(r'^:?IMAG(E)?:INF(ORMATION)?\s+(ON|OFF|1|0)\s*$', re.IGNORECASE)
IMAGE_EXECUTE = re.compile(r'^:?IMAG(E)?:EXEC(UTE)?\s*$', re.IGNORECASE)
IMAGE_SEND = re.compile(r'^:?IMAG(E)?:SEND\?\s*$', re.IGNORECASE)


def acquire(a):
    """The acquired samples of CH1 and CH2: (name, peak, values) each."""
    count = int(round(a.rate * a.seconds))
    dip_from = int(round(a.dip_start * a.rate))
    dip_to = int(round((a.dip_start + a.dip_length) * a.rate))
    channels = []
    for name, peak in [("CH1", a.volts), ("CH2", a.amps)]:
        values = [(a.dip_level if dip_from <= i < dip_to else 1.0) * peak * math.sin(2 * math.pi * a.freq * i / a.rate)
                  for i in range(count)]
        channels.append((name, peak, values))
    return channels


def render_waveform(a):
    """Returns the waveform file text for the acquisition the arguments describe."""
    channels = acquire(a)
    lines = ["%%WDF %s waveform file (network oscilloscope stand-in)" % a.model,
             "TRACES %d" % len(channels)]
    for name, peak, values in channels:
        resolution = peak / 25000.0
        lines.append("TRACE %s %r %r %d" % (name, resolution, 0.0, len(values)))
        lines.extend(str(int(round(v / resolution))) for v in values)
    return "\n".join(lines) + "\n"


def render_screen(channels, information, width=800, height=480):
    """A PNG of the traces on a 10 x 8 division grid, CH1's peak at three divisions, CH2's at two."""
    band = 40 if information else 0
    pixels = [bytearray(width * 3) for _ in range(height + band)]

    def put(x, y, colour):
        pixels[y][x * 3:x * 3 + 3] = bytes(colour)

    for y in range(height):
        for x in range(width):
            if (x % (width // 10) == 0 or y % (height // 8) == 0) and (x + y) % 4 == 0:
                put(x, y, (90, 90, 90))
    colours = [(255, 230, 0), (0, 220, 120)]
    div = height / 8.0
    for n, ((name, peak, values), colour) in enumerate(zip(channels, colours)):
        for x in range(width):
            part = values[x * len(values) // width:max((x + 1) * len(values) // width, x * len(values) // width + 1)]
            if not part:
                continue
            top, bottom = (int(round(height / 2 - v / peak * (3 - n) * div)) for v in (max(part), min(part)))
            for y in range(max(top, 0), min(bottom, height - 1) + 1):
                put(x, y, colour)
    for n, colour in enumerate(colours[:len(channels)] if band else []):
        for y in range(height + 10, height + 30):
            for x in range(20 + n * 100, 60 + n * 100):
                put(x, y, colour)

    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data) & 0xffffffff)

    raw = b"".join(b"\x00" + bytes(row) for row in pixels)
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height + band, 8, 2, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b""))


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--host", default="127.0.0.1")
    p.add_argument("--port", type=int, required=True, help="command port")
    p.add_argument("--ftp-port", type=int, default=21)
    p.add_argument("--passive-ports", default="42350-42359")
    p.add_argument("--root", required=True, help="folder the FTP server serves")
    p.add_argument("--user", default="any")
    p.add_argument("--password", default="123")
    p.add_argument("--model", default="DLM3000HD")
    p.add_argument("--rate", type=float, default=625000.0, help="samples per second")
    p.add_argument("--seconds", type=float, default=0.2)
    p.add_argument("--freq", type=float, default=50.0)
    p.add_argument("--volts", type=float, default=311.0, help="CH1 peak voltage")
    p.add_argument("--amps", type=float, default=14.1, help="CH2 peak current")
    p.add_argument("--dip-start", type=float, default=0.0, help="s")
    p.add_argument("--dip-length", type=float, default=0.0, help="s")
    p.add_argument("--dip-level", type=float, default=1.0, help="fraction of the amplitude")
    a = p.parse_args()

    flash = os.path.join(a.root, "Flash_Mem")
    os.makedirs(flash, exist_ok=True)
    waveform = render_waveform(a).encode("ascii")
    channels = acquire(a)
    screen = {"information": False, "image": None}

    class CommandHandler(socketserver.StreamRequestHandler):
        def handle(self):
            for raw in self.rfile:
                line = raw.decode("ascii", "replace").strip()
                save = SAVE.match(line)
                image_format, image_info = IMAGE_FORMAT.match(line), IMAGE_INFO.match(line)
                if STOP.match(line):
                    print("STOP", flush=True)
                elif image_format and image_format.group(3).upper() == "PNG":
                    print("image format PNG", flush=True)
                elif image_info:
                    screen["information"] = image_info.group(3).upper() in ("ON", "1")
                    print("image information " + ("ON" if screen["information"] else "OFF"), flush=True)
                elif IMAGE_EXECUTE.match(line):
                    screen["image"] = render_screen(channels, screen["information"])
                    print("image made, %d bytes" % len(screen["image"]), flush=True)
                elif IMAGE_SEND.match(line):
                    image = screen["image"] or render_screen(channels, screen["information"])
                    length = str(len(image)).encode("ascii")
                    self.wfile.write(b"#" + str(len(length)).encode("ascii") + length + image + b"\n")
                    self.wfile.flush()
                    print("image sent, %d bytes" % len(image), flush=True)
                elif save:
                    path = os.path.join(flash, save.group(3) + ".wdf")
                    with open(path + ".part", "wb") as f:
                        f.write(waveform)
                    os.replace(path + ".part", path)
                    print("saved " + path, flush=True)
                elif line:
                    print("ignored " + line, flush=True)

    socketserver.ThreadingTCPServer.allow_reuse_address = True
    commands = socketserver.ThreadingTCPServer((a.host, a.port), CommandHandler)
    commands.daemon_threads = True
    threading.Thread(target=commands.serve_forever, daemon=True).start()

    authorizer = DummyAuthorizer()
    authorizer.add_user(a.user, a.password, a.root, perm="elradfmw")
    handler = FTPHandler
    handler.authorizer = authorizer
    low, high = (int(x) for x in a.passive_ports.split("-"))
    handler.passive_ports = range(low, high + 1)
    ftp = FTPServer((a.host, a.ftp_port), handler)
    print("ready", flush=True)
    ftp.serve_forever()


if __name__ == "__main__":
    sys.exit(main())
