#!/usr/bin/env python3
"""Stand-in for the woot! sites, which cannot be reached here: a small HTTP proxy on 127.0.0.1.
GET http://HOST/PATH answers with the file FOLDER/HOST/PATH; anything else is 404.
The program reaches it through the standard http_proxy setting.
Usage: server.py PORT [FOLDER]   (FOLDER defaults to this script's own folder)"""
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

FOLDER = sys.argv[2] if len(sys.argv) > 2 else os.path.dirname(os.path.abspath(__file__))


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        path = os.path.join(FOLDER, url.hostname or "", url.path.lstrip("/"))
        if url.scheme != "http" or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
