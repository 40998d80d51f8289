# Stand-in for a vCenter server: HTTPS /sdk answering only the SOAP SessionManager Login.
import argparse
import http.server
import json
import os
import secrets
import signal
import socketserver
import sys
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

sys.path.insert(0, os.path.dirname(os.path.dirname(os.path.abspath(__file__))))
import standin_tls  # noqa: E402

ENVELOPE = ('<?xml version="1.0" encoding="UTF-8"?>\n<soapenv:Envelope '
            'xmlns:soapenv="http://schemas.xmlsoap.org/soap/envelope/" '
            'xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><soapenv:Body>%s</soapenv:Body></soapenv:Envelope>')
account = {}


def child_text(elem, name):
    for c in elem:
        if c.tag.rsplit("}", 1)[-1] == name:
            return c.text or ""
    return None


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # honours "Expect: 100-continue" and keep-alive
    def do_POST(self):
        if self.path != "/sdk":
            return self.send_error(404)
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            login = next(e for e in ET.fromstring(body).iter() if e.tag.rsplit("}", 1)[-1] == "Login")
        except (ET.ParseError, StopIteration):
            return self.send_error(400, "only Login is supported")
        user, password = child_text(login, "userName"), child_text(login, "password")
        ok = user == account["user"] and password == account["password"]
        print("login user=%s %s" % (user, "ok" if ok else "FAILED"), flush=True)
        if ok:
            code, inner = 200, ('<LoginResponse xmlns="urn:vim25"><returnval><key>%s</key><userName>%s</userName>'
                                '</returnval></LoginResponse>' % (secrets.token_hex(16), escape(user)))
        else:
            code, inner = 500, ('<soapenv:Fault><faultcode>ServerFaultCode</faultcode><faultstring>Cannot complete '
                                'login due to an incorrect user name or password.</faultstring><detail>'
                                '<InvalidLoginFault xmlns="urn:vim25" xsi:type="InvalidLogin"/></detail></soapenv:Fault>')
        data = (ENVELOPE % inner).encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, fmt, *args):
        pass


class Server(standin_tls.TlsMixIn, socketserver.ThreadingMixIn, http.server.HTTPServer):
    daemon_threads = True


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("--config", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "vcenter.json"))
    args = ap.parse_args()
    with open(args.config, encoding="utf-8") as f:
        cfg = json.load(f)
    account.update(cfg["account"])
    for sig in (signal.SIGTERM, signal.SIGINT):
        signal.signal(sig, lambda *_: sys.exit(0))
    srv = Server((cfg["address"], cfg["port"]), Handler)
    srv.tls_context = standin_tls.make_context()
    print("vCenter stand-in listening https://%s:%d/sdk" % (cfg["address"], cfg["port"]), flush=True)
    srv.serve_forever()


if __name__ == "__main__":
    main()
