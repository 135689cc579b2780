#!/usr/bin/env bash
# Starts the local PostgreSQL 15 cluster, sets the postgres password to "postgres" (the password
# the gclients_pwd setting decrypts to), and creates the gestionclients database with the schema
# shipped in 024_ZENBELIOTools/sql/gestionclients.sql. Safe to run again.
set -euo pipefail
cd "$(dirname "$0")/../.."
pg_lsclusters -h 2>/dev/null | grep -q "^15 *main .*online" || pg_ctlcluster 15 main start
for i in $(seq 1 30); do pg_isready -q -h 127.0.0.1 -p 5432 && break; sleep 1; done
psql_pg() { su postgres -c "psql -v ON_ERROR_STOP=1 -q $*"; }
psql_pg "-c \"ALTER USER postgres PASSWORD 'postgres'\""
su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname='gestionclients'\"" | grep -q 1 \
  || psql_pg "-c \"CREATE DATABASE gestionclients ENCODING 'UTF8' TEMPLATE template0\""
su postgres -c "psql -v ON_ERROR_STOP=1 -q -d gestionclients" < 024_ZENBELIOTools/sql/gestionclients.sql
echo "gestionclients ready"
