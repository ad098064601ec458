#!/usr/bin/env python3
"""Stand-in for the BridaTec download server, the host that Upgrade asks for the latest installer.

Not the real server: a small HTTPS server on 127.0.0.1 that answers from a folder of installer files
named <Name>_<major>.<minor>.<build>.<revision>.<extension>, e.g. BridaTecConfigurator_2.2.0.0.msi.
  POST /Download/LatestVersion  {"Name": ...} -> the newest file for that name, its version and CRC-32
  GET  /Content/DownloadFiles/<file>         -> the file itself
Its certificate is self-signed, made by openssl at start for Constants.BridaTecServerCertificateName.

Usage: download_server.py PORT FOLDER   (port 0 takes a free port; the port is printed once listening)
"""
import http.server
import json
import os
import re
import shutil
import ssl
import subprocess
import sys
import tempfile
import urllib.parse
import zlib

CERTIFICATE_NAME = "bridatec.example"  # Constants.BridaTecServerCertificateName
INSTALLER = re.compile(r"^(?P<name>.+)_(?P<version>\d+\.\d+\.\d+\.\d+)\.[^._]+$")
DOWNLOADS = "/Content/DownloadFiles/"


def latest_installer(folder, name):
    """The (version, file name) of the newest installer for name, or None."""
    found = None
    for file_name in os.listdir(folder):
        match = INSTALLER.match(file_name)
        if match and match["name"] == name:
            version = tuple(int(part) for part in match["version"].split("."))
            if found is None or version > found[0]:
                found = (version, file_name)
    return found


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def reply(self, status, content_type, body):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if self.path != "/Download/LatestVersion":
            return self.reply(404, "text/plain", b"not found")
        name = json.loads(body.decode("utf-8-sig")).get("Name")
        found = latest_installer(self.server.folder, name)
        if found is None:
            answer = {"Success": False, "Message": "No installer available for %s" % name}
        else:
            (major, minor, build, revision), file_name = found
            with open(os.path.join(self.server.folder, file_name), "rb") as installer:
                crc32 = zlib.crc32(installer.read())
            # System.Version's fields, as DataContractJsonSerializer reads them.
            version = {"_Major": major, "_Minor": minor, "_Build": build, "_Revision": revision}
            answer = {"Success": True, "Message": "", "Version": version,
                      "FileName": file_name, "CRC32": "%08X" % crc32}
        self.reply(200, "application/json", json.dumps(answer).encode())

    def do_GET(self):
        file_name = urllib.parse.unquote(self.path[len(DOWNLOADS):])
        path = os.path.join(self.server.folder, file_name)
        if (not self.path.startswith(DOWNLOADS) or file_name != os.path.basename(file_name)
                or not os.path.isfile(path)):
            return self.reply(404, "text/plain", b"not found")
        with open(path, "rb") as installer:
            self.reply(200, "application/octet-stream", installer.read())


def main():
    if len(sys.argv) != 3:
        sys.exit(__doc__)
    port, folder = int(sys.argv[1]), os.path.abspath(sys.argv[2])
    certificate_folder = tempfile.mkdtemp(prefix="download-server-")
    key = os.path.join(certificate_folder, "key.pem")
    certificate = os.path.join(certificate_folder, "certificate.pem")
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "30",
                    "-subj", "/CN=" + CERTIFICATE_NAME, "-keyout", key, "-out", certificate],
                   check=True, stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(certificate, key)
    shutil.rmtree(certificate_folder)
    server = http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler)
    server.folder = folder
    server.socket = context.wrap_socket(server.socket, server_side=True)
    print("listening on https://127.0.0.1:%d serving %s" % (server.server_address[1], folder), flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
