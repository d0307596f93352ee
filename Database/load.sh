#!/bin/sh
# Creates the database cdms, or CDMS_DB, (dropped first) and the user cdms/cdms (localhost and 127.0.0.1),
# then loads, in order: tables/*.sql, procedures/*.sql (one file per area), seed/*.sql.
# Runs the mariadb client as root through the unix socket; set CDMS_DB_ADMIN to another
# client command line (e.g. "mariadb -u root -pSECRET") where that is not possible.
set -e
cd "$(dirname "$0")"
ADMIN="${CDMS_DB_ADMIN:-mariadb -u root}"
DB="${CDMS_DB:-cdms}"

$ADMIN <<SQL
DROP DATABASE IF EXISTS \`$DB\`;
CREATE DATABASE \`$DB\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'cdms'@'localhost' IDENTIFIED BY 'cdms';
CREATE USER IF NOT EXISTS 'cdms'@'127.0.0.1' IDENTIFIED BY 'cdms';
ALTER USER 'cdms'@'localhost' IDENTIFIED BY 'cdms';
ALTER USER 'cdms'@'127.0.0.1' IDENTIFIED BY 'cdms';
GRANT ALL PRIVILEGES ON \`$DB\`.* TO 'cdms'@'localhost';
GRANT ALL PRIVILEGES ON \`$DB\`.* TO 'cdms'@'127.0.0.1';
FLUSH PRIVILEGES;
SQL

for f in tables/*.sql procedures/*.sql seed/*.sql; do
  [ -f "$f" ] || continue
  $ADMIN --default-character-set=utf8mb4 "$DB" < "$f" || { echo "load.sh: failed in $f" >&2; exit 1; }
done
echo "$DB database loaded"
