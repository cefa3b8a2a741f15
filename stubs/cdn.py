#!/usr/bin/env python3
"""Stand-in for the maker's CDN (cdn.norvivan.example), which can't be reached from here.

A small HTTPS static file server on this machine, with the self-signed certificate for
localhost that `.ci/install` makes and has Mono trust. It writes sample files for both
brands into its root folder (the loader, AppInfo.ExecutableName, at the install root of
each), then a manifest.json listing them with their sizes and SHA-256, and serves both,
byte ranges included so that partial downloads resume.

    python3 stubs/cdn.py [--root DIR] [--port N]

It prints its base URL on the first line: point the installer at it with
NORVIVAN_CDN_URL=<that URL>. Files changed under DIR/files after the start are served as
they are, while the manifest keeps the sizes and hashes it was written with.
"""
import argparse
import hashlib
import http.server
import json
import os
import random
import ssl

HERE = os.path.dirname(os.path.abspath(__file__))
LOADER = "NorviVan-FoxFlash-Offline-Loader.exe"
SAMPLES = {
    "NorviVan": ("NorviVan FoxFlash", [(LOADER, 96 * 1024), ("bin/NorviVan.exe", 320 * 1024), ("data/foxflash.pak", 6 * 1024 * 1024)]),
    "RenreTor": ("RenreTor", [(LOADER, 96 * 1024), ("bin/RenreTor.exe", 288 * 1024), ("data/renretor.pak", 3 * 1024 * 1024)]),
}


def write_samples(root, base_url):
    brands = []
    for brand, (name, files) in SAMPLES.items():
        entries = []
        for path, size in files:
            local = os.path.join(root, "files", brand, path)
            os.makedirs(os.path.dirname(local), exist_ok=True)
            data = random.Random(path).randbytes(size)
            with open(local, "wb") as f:
                f.write(data)
            entries.append({"path": path, "url": f"{base_url}/files/{brand}/{path}",
                            "sha256": hashlib.sha256(data).hexdigest(), "size": size})
        brands.append({"id": brand, "name": name, "files": entries})
    manifest = {"title": "NorviVan FoxFlash Offline Loader", "author": "NorviVan", "brands": brands}
    with open(os.path.join(root, "manifest.json"), "w") as f:
        json.dump(manifest, f, indent=2)


class Handler(http.server.SimpleHTTPRequestHandler):
    def send_head(self):
        path = self.translate_path(self.path)
        if not os.path.isfile(path):
            self.send_error(404)
            return None
        f = open(path, "rb")
        size = os.fstat(f.fileno()).st_size
        start, end = 0, size - 1
        ranged = self.headers.get("Range", "").startswith("bytes=")
        if ranged:
            first, _, last = self.headers["Range"][6:].partition("-")
            start = int(first)
            end = min(int(last), end) if last else end
            if start > end:
                f.close()
                self.send_error(416)
                return None
            f.seek(start)
        self.send_response(206 if ranged else 200)
        self.send_header("Content-Type", self.guess_type(path))
        self.send_header("Content-Length", str(end - start + 1))
        self.send_header("Accept-Ranges", "bytes")
        if ranged:
            self.send_header("Content-Range", f"bytes {start}-{end}/{size}")
        self.end_headers()
        return f

    def log_message(self, format, *args):
        pass


def main():
    parser = argparse.ArgumentParser(description="HTTPS stand-in for the maker's CDN")
    parser.add_argument("--root", default=os.path.join(HERE, "cdn-root"))
    parser.add_argument("--port", type=int, default=8443)
    args = parser.parse_args()
    os.makedirs(args.root, exist_ok=True)
    handler = lambda *a, **k: Handler(*a, directory=args.root, **k)
    server = http.server.ThreadingHTTPServer(("localhost", args.port), handler)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(os.path.join(HERE, "localhost.crt"), os.path.join(HERE, "localhost.key"))
    server.socket = context.wrap_socket(server.socket, server_side=True)
    base_url = f"https://localhost:{server.server_address[1]}"
    write_samples(args.root, base_url)
    print(base_url, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
