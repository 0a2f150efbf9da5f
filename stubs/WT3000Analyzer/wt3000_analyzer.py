#!/usr/bin/python3
"""Stand-in for the WT3000 power analyzer that the WT3000 sample (014) talks to.

A device can't be had here, so this plays its part on this machine: a TCP port that takes
command lines (commands separated by ';', one line each). A setting command "<header> <value>"
is stored; "<header>?" answers the stored value; "*RST" clears the settings; "*IDN?" names the
stand-in; ":NUMeric[:NORMal]:VALue?" answers the voltage, current, active power and power factor
that it measures on a simulated load (--volts, --amps, --pf); ":STATus:ERRor?" answers the oldest
queued error, or 0,"No error". A line with queries gets one answer line, the answers joined by ';'.

Usage: wt3000_analyzer.py --port 42320 [--host 127.0.0.1]; prints "ready" once it listens.
"""
import argparse
import re
import socketserver
import sys

ERROR_QUERY = re.compile(r'^:?STAT(US)?:ERR(OR)?\?$', re.IGNORECASE)
VALUE_QUERY = re.compile(r'^:?NUM(ERIC)?(:NORM(AL)?)?:VAL(UE)?\?$', re.IGNORECASE)
HEADER = re.compile(r'^(\*[A-Z]+|:?[A-Z][A-Z0-9]*(:[A-Z][A-Z0-9]*)*)(\?)?(\s+(.*))?$', re.IGNORECASE)


def main():
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument("--host", default="127.0.0.1")
    p.add_argument("--port", type=int, required=True)
    p.add_argument("--volts", type=float, default=230.0, help="RMS voltage of the simulated load")
    p.add_argument("--amps", type=float, default=5.0, help="RMS current of the simulated load")
    p.add_argument("--pf", type=float, default=0.95, help="power factor of the simulated load")
    a = p.parse_args()

    class AnalyzerHandler(socketserver.StreamRequestHandler):
        def handle(self):
            settings = {}
            errors = []
            for raw in self.rfile:
                line = raw.decode("ascii", "replace").strip()
                answers = []
                for command in filter(None, (c.strip() for c in line.split(";"))):
                    m = HEADER.match(command)
                    if not m:
                        errors.append('-102,"Syntax error"')
                        continue
                    header, query, value = m.group(1).upper().lstrip(":"), m.group(3), m.group(5)
                    if ERROR_QUERY.match(command):
                        answers.append(errors.pop(0) if errors else '0,"No error"')
                    elif VALUE_QUERY.match(command):
                        answers.append("%.3E,%.3E,%.3E,%.4f" % (a.volts, a.amps, a.volts * a.amps * a.pf, a.pf))
                    elif header == "*IDN" and query:
                        answers.append("WT3000,STAND-IN,0,1.00")
                    elif header == "*RST" and not query:
                        settings.clear()
                    elif query and value is None:
                        if header in settings:
                            answers.append(settings[header])
                        else:
                            errors.append('-113,"Undefined header"')
                    elif not query and value is not None:
                        settings[header] = value.strip()
                    else:
                        errors.append('-102,"Syntax error"')
                print(line, flush=True)
                if "?" in line:
                    self.wfile.write((";".join(answers) + "\n").encode("ascii"))

    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer((a.host, a.port), AnalyzerHandler)
    server.daemon_threads = True
    print("ready", flush=True)
    server.serve_forever()


if __name__ == "__main__":
    sys.exit(main())
