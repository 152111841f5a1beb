#!/usr/bin/env python3
# Stand-in update server (stubs/UpdateServer): NOT the product's update service.
# The real hosts (updates.example, www.changelog.example) cannot be reached here. This small HTTP
# proxy listens on loopback only; the program is pointed at it through the http_proxy environment
# variable, which Mono's web requests honour, so no address in the code changes. Each request
# "GET http://<host>/<path>" is answered with the file <root>/<host>/<path> (root: this folder, or
# the second argument), else 404. The files it serves are plain sample data of this stand-in.
# Usage: python3 server.py PORT [ROOT]   (PORT 0 picks a free port; the port is printed)
import http.server
import os
import sys
import urllib.parse


class Handler(http.server.BaseHTTPRequestHandler):
    root = os.path.dirname(os.path.abspath(__file__))

    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        host = (url.hostname or self.headers.get("Host", "")).split(":")[0].lower()
        path = os.path.normpath(os.path.join(self.root, host, url.path.lstrip("/")))
        if not path.startswith(self.root + os.sep) or not host or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "text/xml")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, fmt, *args):
        sys.stderr.write("update stand-in: " + (fmt % args) + "\n")


if __name__ == "__main__":
    if len(sys.argv) > 2:
        Handler.root = os.path.abspath(sys.argv[2])
    server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
    print(server.server_address[1], flush=True)
    server.serve_forever()
