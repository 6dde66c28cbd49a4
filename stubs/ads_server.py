# Stand-in for the ads config server: on 127.0.0.1 at the port given (0: any), answers the form that
# SuperAds posts with the config that ads_config.json holds for its id, or else 404.
import json, os, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs

CONFIGS = json.load(open(os.path.join(os.path.dirname(__file__), "ads_config.json")))


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        form = parse_qs(self.rfile.read(int(self.headers["Content-Length"])).decode())
        config = CONFIGS.get(form.get("id", [""])[0])
        self.send_response(200 if config else 404)
        self.end_headers()
        self.wfile.write(json.dumps(config).encode())


server = HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
print(f"http://127.0.0.1:{server.server_port}/v3/json/", flush=True)
server.serve_forever()
