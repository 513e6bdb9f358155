#!/usr/bin/env bash
# Starts PostgreSQL 15 and creates the insurance role and database afresh from insurance.sql;
# then loads the same file into the SQLite database insurance.db.
set -euo pipefail
cd "$(dirname "$0")"
pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 <<'SQL'
SET client_min_messages = warning;
DROP DATABASE IF EXISTS insurance WITH (FORCE);
DROP ROLE IF EXISTS insurance;
CREATE ROLE insurance LOGIN PASSWORD 'insurance';
CREATE DATABASE insurance OWNER insurance;
SQL
PGPASSWORD=insurance psql -q -v ON_ERROR_STOP=1 -h localhost -U insurance -d insurance -f insurance.sql
rm -f insurance.db
sqlite3 insurance.db < insurance.sql
