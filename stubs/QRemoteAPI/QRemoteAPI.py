# Stand-in for the local QRemoteAPI Windows service: XML-RPC agent.reloadDatabase() re-reads the agent database.
import argparse
import os
import signal
import sys
import xml.etree.ElementTree as ET
from urllib.parse import urlsplit
from xmlrpc.server import SimpleXMLRPCRequestHandler, SimpleXMLRPCServer


def text(elem, path):
    return (elem.findtext(path) or "").strip() if elem is not None else ""


def describe(db_file):
    if not os.path.exists(db_file):
        return "reloaded %s: (missing) 0 NAS []; vCenter - user -; snapshot agents " % db_file
    root = ET.parse(db_file).getroot()
    nas = ["%s %s %s" % (text(n, "NasId"), text(n, "SerialNumber"), text(n, "MasterNasPort/IPv4"))
           for n in root.iterfind("NasDataList/NasData")]
    vm = root.find("VMwareSettings")
    agents = ["%s:[%s]" % (text(a, "AgentType"), ", ".join(text(s, "SerialNumber")
                                                          for s in a.iterfind("SimpleNasList/SimpleNas")))
              for a in root.iterfind("SnapAgentList/SnapAgentInfo")]
    return "reloaded %s: %d NAS [%s]; vCenter %s user %s; snapshot agents %s" % (
        db_file, len(nas), ", ".join(nas), text(vm, "VcServer") or "-", text(vm, "VcUsername") or "-",
        " ".join(agents))


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("--config", required=True, help="path to AgentManager.exe.config")
    args = ap.parse_args()
    settings = {a.get("key"): a.get("value") for a in ET.parse(args.config).getroot().iterfind("appSettings/add")}
    url = urlsplit(settings["QRemoteApiUrl"])
    db_file = os.path.join(os.path.dirname(os.path.abspath(args.config)), settings["AgentDatabaseFile"])

    def reload_database():
        print(describe(db_file), flush=True)
        return True

    class Handler(SimpleXMLRPCRequestHandler):
        rpc_paths = (url.path or "/",)
        protocol_version = "HTTP/1.1"  # honours "Expect: 100-continue" and keep-alive
        wbufsize = 0  # unbuffered, so the "100 Continue" goes out at once

        def log_message(self, fmt, *a):
            pass

    for sig in (signal.SIGTERM, signal.SIGINT):
        signal.signal(sig, lambda *_: sys.exit(0))
    srv = SimpleXMLRPCServer((url.hostname, url.port or 80), Handler, logRequests=False)
    srv.register_function(reload_database, "agent.reloadDatabase")
    print("QRemoteAPI stand-in listening %s" % settings["QRemoteApiUrl"], flush=True)
    reload_database()
    srv.serve_forever()


if __name__ == "__main__":
    main()
