# Local SMTP server for the mail tests (run by scripts/mailservers.sh with /usr/bin/python3):
# smtpd.py MAILDIR USER PASSWORD PORT... — listens on 127.0.0.1:PORT (plain, no TLS) for each PORT, stores every
# message as received into MAILDIR/new, and accepts AUTH PLAIN/LOGIN for USER/PASSWORD as well as mail without AUTH.
import mailbox, signal, sys
from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult

maildir, user, password, ports = sys.argv[1], sys.argv[2].encode(), sys.argv[3].encode(), sys.argv[4:]

class Handler:
    def __init__(self):
        self.box = mailbox.Maildir(maildir)

    async def handle_DATA(self, server, session, envelope):
        self.box.add(envelope.content.replace(b"\r\n", b"\n"))
        return "250 OK"

def authenticator(server, session, envelope, mechanism, auth_data):
    ok = auth_data.login == user and auth_data.password == password
    return AuthResult(success=ok, handled=False, auth_data=auth_data)

controllers = [Controller(Handler(), hostname="127.0.0.1", port=int(p), authenticator=authenticator,
                          auth_require_tls=False, auth_required=False) for p in ports]
for c in controllers:
    c.start()
signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
try:
    signal.pause()
finally:
    for c in controllers:
        c.stop()
