# Stand-in for the web: an HTTP proxy on 127.0.0.1 that the app reaches through http_proxy. For
# www.bing.com/search it searches the .html pages under its root for the query's words and answers a results
# page; any other http://HOST/PATH it serves from ROOT/HOST/PATH. The big .mp3 files that the pages link and
# the root lacks are made at start. It sends at a network's pace: 64 KB each 40 ms.
import os, re, sys, time
from http.server import ThreadingHTTPServer, BaseHTTPRequestHandler
from urllib.parse import urlsplit, parse_qs, quote, unquote

port, root = int(sys.argv[1]), sys.argv[2]
pages = {}
for folder, _, names in os.walk(root):
    for name in names:
        if name.endswith(".html"):
            path = os.path.join(folder, name)
            text = open(path, encoding="utf-8").read()
            pages["http://" + os.path.relpath(path, root)] = text.lower()
            for song in re.findall(r'http://([^"]+\.mp3)', text):
                song = os.path.join(root, song)
                if not os.path.exists(song):
                    os.makedirs(os.path.dirname(song), exist_ok=True)
                    with open(song, "wb") as out:
                        out.write(os.urandom(3200000))


class Proxy(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.hostname == "www.bing.com" and url.path == "/search":
            query = parse_qs(url.query)
            q = query.get("q", [""])[0]
            first = int(query.get("first", ["1"])[0])
            words = q.lower().split()
            held = {page: sum(word in text for word in words) for page, text in pages.items()}
            ranked = sorted((page for page in held if held[page]), key=lambda page: -held[page])
            links = "".join('<li><a href="%s">%s</a></li>\n' % (page, page.rsplit("/", 1)[1]) for page in ranked[first - 1:first + 9])
            body = ('<html><body><ol>\n%s</ol><a href="/search?q=%s&first=%d">Next</a></body></html>' % (links, quote(q), first + 10)).encode()
        else:
            try:
                body = open(os.path.join(root, url.hostname, url.path.lstrip("/")), "rb").read()
            except OSError:
                return self.send_error(404)
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        try:
            for start in range(0, len(body), 65536):
                time.sleep(0.04)
                self.wfile.write(body[start:start + 65536])
        except ConnectionError:
            pass  # the client closed the stream after reading what it needed, as after its headers

    def log_message(self, format, *args):
        sys.stderr.write(unquote(format % args) + "\n")


ThreadingHTTPServer(("127.0.0.1", port), Proxy).serve_forever()
