#!/usr/bin/env bash
# README example: loads the sample consumers (db/sample.sql), puts the sample spreadsheet
# (db/sample.xlsx) on the SFTP server and queues it for the console.
set -euo pipefail
cd "$(dirname "$0")/.."
setting() { sed -n "s/.*key=\"$1\" value=\"\([^\"]*\)\".*/\1/p" App.config; }
export PGPASSWORD=$(setting pgSQLPassword)
db() { psql -q -h 127.0.0.1 -U bulkbill -d bulkbill -v ON_ERROR_STOP=1 "$@"; }
db -f db/sample.sql
remote=/srv/bulkbill-sftp/UPLOADS/sample.xlsx
install -o "$(setting SFTPUSER)" -m 644 db/sample.xlsx "$remote"
db -At -c "INSERT INTO \"BULKBILLGENERATION_FILEUPLOAD\" (\"FILE_PATH\", \"FILE_NAME\", \"LOCCODE\", \"CREATED_BY\") VALUES ('$remote', 'sample.xlsx', 11, 1) RETURNING 'queued file ' || \"ID\" || ': $remote'"
