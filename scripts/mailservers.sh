#!/bin/bash
# Local mail servers on loopback for one mailbox account (run as root):
#   scripts/mailservers.sh start|stop
# POP3 = dovecot (Debian's dovecot-pop3d), SMTP = aiosmtpd (python3-aiosmtpd) on two ports; both SMTP ports deliver
# into MAIL_DIR/Maildir, which dovecot serves. AUTH PLAIN/LOGIN without TLS, mail without AUTH accepted too.
# POP3 over SSL on POP3S_PORT with a self-signed certificate for 127.0.0.1 (MAIL_DIR/pop3s.crt, trusted by no one).
MAIL_DIR=${MAIL_DIR:-/tmp/mailsuite-mail}
MAIL_USER=${MAIL_USER:-clinic@localhost}
MAIL_PASS=${MAIL_PASS:-secret}
POP3_PORT=${POP3_PORT:-1110}
POP3S_PORT=${POP3S_PORT:-1995}
SMTP_PORTS=${SMTP_PORTS:-2525 465}
CONF=$MAIL_DIR/dovecot.conf
SMTP_PID=$MAIL_DIR/smtpd.pid
HERE=$(cd "$(dirname "$0")" && pwd)

running() { [ -f "$1" ] && kill -0 "$(cat "$1")" 2>/dev/null; }

case "$1" in
start)
    mkdir -p "$MAIL_DIR/Maildir/new" "$MAIL_DIR/Maildir/cur" "$MAIL_DIR/Maildir/tmp" "$MAIL_DIR/run"
    chown -R mail:mail "$MAIL_DIR/Maildir" && chmod -R 777 "$MAIL_DIR/Maildir"
    echo "$MAIL_USER:$MAIL_PASS" > "$MAIL_DIR/users"
    [ -f "$MAIL_DIR/pop3s.crt" ] || openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=127.0.0.1 \
        -addext subjectAltName=IP:127.0.0.1 -keyout "$MAIL_DIR/pop3s.key" -out "$MAIL_DIR/pop3s.crt" 2>/dev/null || exit 1
    cat > "$CONF" <<CONF
protocols = pop3
listen = 127.0.0.1
base_dir = $MAIL_DIR/run
state_dir = $MAIL_DIR/run
log_path = $MAIL_DIR/dovecot.log
ssl = yes
ssl_cert = <$MAIL_DIR/pop3s.crt
ssl_key = <$MAIL_DIR/pop3s.key
disable_plaintext_auth = no
auth_mechanisms = plain login
default_login_user = dovenull
default_internal_user = dovecot
first_valid_uid = 0
mail_location = maildir:$MAIL_DIR/Maildir
passdb {
  driver = passwd-file
  args = scheme=PLAIN username_format=%u $MAIL_DIR/users
}
userdb {
  driver = static
  args = uid=mail gid=mail home=$MAIL_DIR
}
service pop3-login {
  inet_listener pop3 {
    port = $POP3_PORT
  }
  inet_listener pop3s {
    port = $POP3S_PORT
    ssl = yes
  }
}
CONF
    running "$MAIL_DIR/run/master.pid" || dovecot -c "$CONF" || exit 1
    running "$SMTP_PID" || { nohup /usr/bin/python3 "$HERE/smtpd.py" "$MAIL_DIR/Maildir" "$MAIL_USER" "$MAIL_PASS" \
        $SMTP_PORTS > "$MAIL_DIR/smtpd.log" 2>&1 & echo $! > "$SMTP_PID"; }
    for port in $POP3_PORT $POP3S_PORT $SMTP_PORTS; do
        for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && continue 2; sleep 0.2; done
        echo "port $port does not answer" >&2; exit 1
    done
    echo "mail servers up: POP3 127.0.0.1:$POP3_PORT (SSL $POP3S_PORT), SMTP 127.0.0.1:${SMTP_PORTS// /,} ($MAIL_USER, $MAIL_DIR/Maildir)"
    ;;
stop)
    pids=$(cat "$MAIL_DIR/run/master.pid" "$SMTP_PID" 2>/dev/null)
    running "$MAIL_DIR/run/master.pid" && doveadm -c "$CONF" stop
    running "$SMTP_PID" && kill "$(cat "$SMTP_PID")"
    for pid in $pids; do while kill -0 "$pid" 2>/dev/null; do sleep 0.1; done; done
    rm -f "$SMTP_PID"
    echo "mail servers stopped"
    ;;
*) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
