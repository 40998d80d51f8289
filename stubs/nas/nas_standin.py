# Stand-in for the NAS devices: XML-RPC remote API (HTTP and HTTPS) and the UDP discovery responder.
import argparse
import ipaddress
import itertools
import json
import os
import secrets
import signal
import socket
import socketserver
import sys
import threading
from xmlrpc.client import Fault
from xmlrpc.server import SimpleXMLRPCRequestHandler, SimpleXMLRPCServer

sys.path.insert(0, os.path.dirname(os.path.dirname(os.path.abspath(__file__))))
import standin_tls  # noqa: E402

client_ids = itertools.count(1)
sessions = {}      # sid -> (nas name, isAdmin)
agents = {}        # nas name -> list of {"host", "type"}
lock = threading.Lock()


def log(text):
    print(text, flush=True)


def enabled_ports(nas):
    return [p for c in nas["controllers"] for p in c["ports"] if p["enabled"]]


class NasApi:
    """Dispatches the remote API for one NAS; tls tells whether the request came over HTTPS."""

    def __init__(self, nas, tls):
        self.nas, self.tls = nas, tls

    def _dispatch(self, method, params):
        if self.nas.get("forceHttps") and not self.tls:
            raise Fault(-2147483639, "connection type error")
        if method == "client.open":
            return next(client_ids)
        if method == "auth.login":
            return self.login(*params)
        fn = getattr(self, method.replace(".", "_"), None)
        if fn is None or method.startswith("_") or method.count(".") != 1:
            raise Fault(-32601, "method %s not supported" % method)
        sid, rest = (params[0], params[1:]) if params else ("", ())
        if sessions.get(sid, (None,))[0] != self.nas["name"]:
            raise Fault(403, "invalid session")
        return fn(*rest)

    def login(self, client_id, user, password):
        acc = next((a for a in self.nas["accounts"] if a["user"] == user), None)
        ok = acc is not None and acc["password"] == password
        log("%s login user=%s client=%s %s" % (self.nas["name"], user, client_id,
                                                 "ok admin=%s" % acc["admin"] if ok else "FAILED"))
        if not ok:
            raise Fault(401, "authentication failed")
        sid = secrets.token_hex(16)
        sessions[sid] = (self.nas["name"], bool(acc["admin"]))
        return {"sid": sid, "isAdmin": bool(acc["admin"])}

    def system_getInfo(self):
        n = self.nas
        return {k: n[k] for k in ("name", "model", "internalModel", "firmware", "serial", "hostName")}

    def network_getInfo(self):
        n = self.nas
        return {"forceHttps": bool(n["forceHttps"]), "httpPort": n["httpPort"], "httpsPort": n["httpsPort"],
                "controllers": [{"id": c["id"], "ports": [
                    {"ipv4": p["ipv4"], "ipv6": p.get("ipv6", ""), "mac": p["mac"], "enabled": bool(p["enabled"]),
                     "fixedIpv4": bool(p["fixedIpv4"]), "type": p["type"]} for p in c["ports"]]}
                    for c in n["controllers"]]}

    def system_getFeatures(self):
        return {"snapAgent": bool(self.nas["snapAgent"]), "vssHwProvider": bool(self.nas["vssHwProvider"])}

    def iscsi_getStatus(self):
        return bool(self.nas["iscsiEnabled"])

    def iscsi_enable(self):
        if not self.nas.get("iscsiEnableFails"):
            self.nas["iscsiEnabled"] = True
        log("%s iscsi enable -> %s" % (self.nas["name"], self.nas["iscsiEnabled"]))
        return bool(self.nas["iscsiEnabled"])

    def snapagent_list(self):
        with lock:
            found = [dict(a) for a in agents[self.nas["name"]]]
        log("%s snapagent list -> %s" % (self.nas["name"], found))
        return found

    def snapagent_register(self, host, type_):
        with lock:
            lst = agents[self.nas["name"]]
            if {"host": host, "type": type_} not in lst:
                lst.append({"host": host, "type": type_})
        log("%s snapagent register %s %s" % (self.nas["name"], host, type_))
        return 0

    def snapagent_unregister(self, host, type_):
        with lock:
            lst = agents[self.nas["name"]]
            found = {"host": host, "type": type_} in lst
            if found:
                lst.remove({"host": host, "type": type_})
        log("%s snapagent unregister %s %s -> %s" % (self.nas["name"], host, type_, 0 if found else -1))
        return 0 if found else -1


class Handler(SimpleXMLRPCRequestHandler):
    rpc_paths = ("/RPC2",)
    protocol_version = "HTTP/1.1"  # honours "Expect: 100-continue" and keep-alive
    wbufsize = 0  # unbuffered, so the "100 Continue" goes out at once

    def log_message(self, fmt, *args):
        pass


class Server(standin_tls.TlsMixIn, socketserver.ThreadingMixIn, SimpleXMLRPCServer):
    daemon_threads = True


def discovery(s, cfg):
    lan = ipaddress.ip_network(cfg["discovery"]["lan"], strict=False)
    while True:
        data, sender = s.recvfrom(2048)
        if data != b"ZENRATEC-NAS-DISCOVER" or ipaddress.ip_address(sender[0]) not in lan:
            continue
        for nas in cfg["nas"]:
            first_mac = nas["controllers"][0]["ports"][0]["mac"]
            for p in enabled_ports(nas):
                text = "\n".join("%s=%s" % kv for kv in (
                    ("name", nas["name"]), ("model", nas["model"]), ("ip", p["ipv4"]), ("firmware", nas["firmware"]),
                    ("mac", first_mac), ("internalModel", nas["internalModel"]),
                    ("storageVersion", nas["storageVersion"])))
                s.sendto(text.encode("utf-8"), sender)


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("--config", default=os.path.join(os.path.dirname(os.path.abspath(__file__)), "nas.json"))
    args = ap.parse_args()
    with open(args.config, encoding="utf-8") as f:
        cfg = json.load(f)
    for sig in (signal.SIGTERM, signal.SIGINT):
        signal.signal(sig, lambda *_: sys.exit(0))
    ctx = standin_tls.make_context()
    for nas in cfg["nas"]:
        agents[nas["name"]] = [dict(a) for a in nas.get("snapAgents", [])]
        for p in enabled_ports(nas):
            for port, tls in ((nas["httpPort"], False), (nas["httpsPort"], True)):
                srv = Server((p["ipv4"], port), Handler, logRequests=False)
                srv.tls_context = ctx if tls else None
                srv.register_instance(NasApi(nas, tls))
                threading.Thread(target=srv.serve_forever, daemon=True).start()
                log("%s listening %s://%s:%d/RPC2" % (nas["name"], "https" if tls else "http", p["ipv4"], port))
    d = cfg["discovery"]
    udp = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    udp.bind((d["address"], d["port"]))
    threading.Thread(target=discovery, args=(udp, cfg), daemon=True).start()
    log("discovery on %s:%d lan %s" % (d["address"], d["port"], d["lan"]))
    log("ready")
    threading.Event().wait()


if __name__ == "__main__":
    main()
