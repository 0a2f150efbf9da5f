#!/usr/bin/python3
"""Stand-in for the network oscilloscope that the waveform viewer (013_SampleNet) captures from.

A device can't be had here, so this plays its part on this machine:
- a command port (TCP, one command a line) that takes ":STOP" and
  ':FILE:SAVE:BINary:EXECUTE "<name>"' (short forms and any letter case too); the save command
  writes the acquired waveform as <root>/Flash_Mem/<name>.wdf, in the plain waveform file format
  that the WDF file-access stand-in (stubs/WdfAccessLibrary) reads;
- an FTP server (Debian's python3-pyftpdlib) serving <root>, with the login the viewer uses, from
  which the viewer fetches and deletes the saved file.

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
import sys
import threading

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

SAVE = re.compile(r'^:?FILE:SAVE:BIN(ARY)?:EXEC(UTE)?\s+"([^"]+)"\s*$', re.IGNORECASE)
STOP = re.compile(r'^:?STOP\s*$', re.IGNORECASE)


def render_waveform(a):
    """Returns the waveform file text for the acquisition the arguments describe."""
    count = int(round(a.rate * a.seconds))
    dip_from = int(round(a.dip_start * a.rate))
    dip_to = int(round((a.dip_start + a.dip_length) * a.rate))
    channels = [("CH1", a.volts), ("CH2", a.amps)]
    lines = ["%%WDF %s waveform file (network oscilloscope stand-in)" % a.model,
             "TRACES %d" % len(channels)]
    for name, peak in channels:
        resolution = peak / 25000.0
        lines.append("TRACE %s %r %r %d" % (name, resolution, 0.0, count))
        for i in range(count):
            level = a.dip_level if dip_from <= i < dip_to else 1.0
            value = level * peak * math.sin(2 * math.pi * a.freq * i / a.rate)
            lines.append(str(int(round(value / resolution))))
    return "\n".join(lines) + "\n"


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

    class CommandHandler(socketserver.StreamRequestHandler):
        def handle(self):
            for raw in self.rfile:
                line = raw.decode("ascii", "replace").strip()
                save = SAVE.match(line)
                if STOP.match(line):
                    print("STOP", flush=True)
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
