#!/usr/bin/env python3
"""Stand-in for the launcher server: the web script at the launcher's server address, which
answers the launcher's requests for one key (versions and web pages). Serves on 127.0.0.1 only.

    python3 stubs/LauncherServer/launcher_server.py PORT [DATA_FILE]

Point the launcher at it with LAUNCHER_SERVER_URL=http://127.0.0.1:PORT/ . A request
GET <any path>?key=KEY (as LauncherUtils.GetServerValue sends it) is answered with the XML reply
that WWWResponse reads:
    <Response Success="true"><Data><Key ID="value">VALUE</Key></Data></Response>
or, for a key the data file doesn't hold, <Response Error="Key not found: KEY" />.
DATA_FILE (default: values.txt beside this script) holds KEY=VALUE lines; '#' starts a comment.
"""
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from pathlib import Path
from urllib.parse import parse_qs, urlparse
from xml.sax.saxutils import escape, quoteattr


def load_values(path):
    values = {}
    for line in Path(path).read_text(encoding="utf-8").splitlines():
        line = line.strip()
        if line and not line.startswith("#") and "=" in line:
            key, value = line.split("=", 1)
            values[key.strip()] = value.strip()
    return values


class Handler(BaseHTTPRequestHandler):
    values = {}

    def do_GET(self):
        key = parse_qs(urlparse(self.path).query).get("key", [""])[0]
        if key in self.values:
            reply = ('<Response Success="true"><Data><Key ID="value">%s</Key></Data></Response>'
                     % escape(self.values[key]))
        else:
            reply = "<Response Error=%s />" % quoteattr("Key not found: " + key)
        body = reply.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    if len(sys.argv) < 2:
        sys.exit("usage: launcher_server.py PORT [DATA_FILE]")
    port = int(sys.argv[1])
    data_file = sys.argv[2] if len(sys.argv) > 2 else Path(__file__).with_name("values.txt")
    Handler.values = load_values(data_file)
    server = HTTPServer(("127.0.0.1", port), Handler)
    print("launcher server stand-in on http://127.0.0.1:%d/ (%d keys from %s)"
          % (port, len(Handler.values), data_file), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
