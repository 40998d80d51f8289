# Stand-in helper: self-signed TLS for the NAS and vCenter stand-ins (cert made with the openssl CLI).
import os
import shutil
import ssl
import subprocess
import tempfile


def make_context():
    """Generate a throw-away self-signed certificate and return a server SSLContext."""
    d = tempfile.mkdtemp(prefix="standin-tls-")
    try:
        key, crt = os.path.join(d, "key.pem"), os.path.join(d, "cert.pem")
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "2",
                        "-subj", "/CN=standin", "-keyout", key, "-out", crt],
                       check=True, stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL)
        ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        ctx.load_cert_chain(crt, key)
        return ctx
    finally:
        shutil.rmtree(d, ignore_errors=True)


class TlsMixIn:
    """Server mix-in: when tls_context is set, the handshake runs in the request's own thread."""
    tls_context = None

    def finish_request(self, request, client_address):
        if self.tls_context is None:
            return super().finish_request(request, client_address)
        try:
            conn = self.tls_context.wrap_socket(request, server_side=True)
        except (ssl.SSLError, OSError):
            return
        try:
            super().finish_request(conn, client_address)
        finally:
            self.shutdown_request(conn)
