#!/usr/bin/env bash
# Stands in for Peachtree's Pervasive database engine: starts a MariaDB server on 127.0.0.1 with a
# private data directory, creates the Peachtree database, its user and tables (schema.sql).
# The DSN is declared in odbc.ini next to this script (the tests point ODBCINI at it).
# Safe to run again: a running server is reused and the tables are created afresh.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
base=/tmp/peachtree-standin
sock="$base/mysqld.sock"
port=33306
sql() { mysql --protocol=socket --socket="$sock" -uroot "$@"; }

if ! mysqladmin --socket="$sock" -uroot ping >/dev/null 2>&1; then
    mkdir -p "$base"
    chown mysql:mysql "$base"
    if [ ! -d "$base/data/mysql" ]; then
        mysql_install_db --user=mysql --datadir="$base/data" >"$base/install.log" 2>&1
    fi
    mysqld --user=mysql --datadir="$base/data" --socket="$sock" --port="$port" \
        --bind-address=127.0.0.1 --pid-file="$base/mysqld.pid" --log-error="$base/mysqld.err" \
        --lower-case-table-names=1 --sql-mode=ANSI_QUOTES >/dev/null 2>&1 &
    for _ in $(seq 1 60); do
        mysqladmin --socket="$sock" -uroot ping >/dev/null 2>&1 && break
        sleep 0.5
    done
fi

sql <<SQL
DROP DATABASE IF EXISTS peachtree;
CREATE DATABASE peachtree;
CREATE USER IF NOT EXISTS 'peachtree'@'localhost' IDENTIFIED BY 'peach';
CREATE USER IF NOT EXISTS 'peachtree'@'127.0.0.1' IDENTIFIED BY 'peach';
GRANT ALL ON peachtree.* TO 'peachtree'@'localhost';
GRANT ALL ON peachtree.* TO 'peachtree'@'127.0.0.1';
SQL
sql peachtree <"$here/schema.sql"
echo "Peachtree stand-in ready on 127.0.0.1:$port (DSN Peachtree, user peachtree)"
