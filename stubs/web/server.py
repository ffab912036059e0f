#!/usr/bin/env python3
# Stand-in for the two web servers that Aliexpress.bll calls: the version server (config.xml's
# version/url) and the time service (Until.getCurrentDateTime). An HTTP server on 127.0.0.1 that the
# code reaches through the http_proxy setting: a path ending in time.php answers the current local
# time (yyyy-MM-dd HH:mm:ss); any other path is served from published/ beside this file, which holds
# the published version.
import datetime, os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

PUBLISHED = os.path.join(os.path.dirname(os.path.abspath(__file__)), "published")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        path = urlsplit(self.path).path
        if path.endswith("time.php"):
            body = datetime.datetime.now().strftime("%Y-%m-%d %H:%M:%S").encode()
        else:
            file = os.path.join(PUBLISHED, os.path.basename(path))
            if not os.path.isfile(file):
                self.send_error(404)
                return
            body = open(file, "rb").read()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8089), Handler).serve_forever()
