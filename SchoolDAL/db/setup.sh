#!/usr/bin/env bash
# Creates the role and database on the local PostgreSQL server (as the postgres user), then lays a
# fresh schema from SchoolDB.sql. Run again to start from empty tables.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
as_postgres() { if [ "$(id -un)" = postgres ]; then "$@"; else runuser -u postgres -- "$@"; fi; }
as_postgres psql -q -v ON_ERROR_STOP=1 <<'SQL'
SELECT 'CREATE ROLE school LOGIN PASSWORD ''school''' WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'school')\gexec
SELECT 'CREATE DATABASE schooldb OWNER school' WHERE NOT EXISTS (SELECT FROM pg_database WHERE datname = 'schooldb')\gexec
SQL
PGPASSWORD=school psql -q -v ON_ERROR_STOP=1 -h localhost -U school -d schooldb -f "$here/SchoolDB.sql"
