#!/usr/bin/env bash
# Installs (when missing) and starts the services the console uses, all on this machine:
#   PostgreSQL 15 on 127.0.0.1:5432 with the database "bulkbill" loaded from db/schema.sql,
#   OpenSSH sshd on 127.0.0.1:2222 serving SFTP to the local user of the SFTPUSER/SFTPPASSWORD settings,
#   wkhtmltopdf for the PDF stand-in.
# Running it again does no harm: what is installed, created or running is left as it is.
set -euo pipefail
cd "$(dirname "$0")/.."
setting() { sed -n "s/.*key=\"$1\" value=\"\([^\"]*\)\".*/\1/p" App.config; }
DB=bulkbill
DBPASS=$(setting pgSQLPassword)
SFTPUSER=$(setting SFTPUSER)
SFTPPASSWORD=$(setting SFTPPASSWORD)
SFTPPORT=$(setting SFTPPORT)
SFTPROOT=/srv/bulkbill-sftp

missing=()
command -v pg_ctlcluster >/dev/null || missing+=(postgresql)
[ -x /usr/sbin/sshd ] || missing+=(openssh-server)
command -v wkhtmltopdf >/dev/null || missing+=(wkhtmltopdf)
command -v pdftotext >/dev/null || missing+=(poppler-utils)
if [ ${#missing[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
fi

# PostgreSQL
PGVER=$(ls /etc/postgresql | sort -n | tail -1)
pg_lsclusters | grep -q "^$PGVER *main .*online" || pg_ctlcluster "$PGVER" main start
for i in $(seq 1 30); do pg_isready -h 127.0.0.1 -q && break; sleep 1; done
su postgres -c "psql -q -v ON_ERROR_STOP=1" <<SQL
SET client_min_messages = warning;
DO \$\$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = '$DB') THEN CREATE ROLE $DB LOGIN PASSWORD '$DBPASS'; END IF;
END \$\$;
SQL
# The database is created and db/schema.sql loaded once; a later run keeps its data
# (drop the database by hand to load the schema afresh).
if ! su postgres -c "psql -lqt" | cut -d'|' -f1 | grep -qw "$DB"; then
  su postgres -c "createdb -O $DB $DB"
  PGPASSWORD="$DBPASS" psql -q -h 127.0.0.1 -U "$DB" -d "$DB" -v ON_ERROR_STOP=1 -f db/schema.sql >/dev/null
fi

# SFTP: a local user, its folders, and an sshd of its own on the SFTP port
id "$SFTPUSER" >/dev/null 2>&1 || useradd -m -s /bin/bash "$SFTPUSER"
echo "$SFTPUSER:$SFTPPASSWORD" | chpasswd
mkdir -p "$SFTPROOT/UPLOADS" "$SFTPROOT/ERROR_VALIDATION" "$SFTPROOT/BULKBILLCOPY"
chown -R "$SFTPUSER" "$SFTPROOT"
mkdir -p /run/sshd
ssh-keygen -A >/dev/null
cat > /etc/ssh/sshd_bulkbill_config <<CFG
Port $SFTPPORT
ListenAddress 127.0.0.1
HostKey /etc/ssh/ssh_host_ed25519_key
HostKey /etc/ssh/ssh_host_rsa_key
PasswordAuthentication yes
KbdInteractiveAuthentication no
UsePAM no
AllowUsers $SFTPUSER
PidFile /run/sshd_bulkbill.pid
Subsystem sftp internal-sftp
CFG
if ! { [ -f /run/sshd_bulkbill.pid ] && kill -0 "$(cat /run/sshd_bulkbill.pid)" 2>/dev/null; }; then
  /usr/sbin/sshd -f /etc/ssh/sshd_bulkbill_config
fi
echo "services ready: PostgreSQL database $DB on 127.0.0.1:5432, SFTP $SFTPUSER@127.0.0.1:$SFTPPORT"
