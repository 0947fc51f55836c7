#!/bin/bash
# Starts this machine's PostgreSQL and creates the program's database from db/*.sql when it is absent.
#   db/setup.sh [database] [--fresh]     (default database: tvams; --fresh drops it first)
set -e
DB=${1:-tvams}
DIR=$(cd "$(dirname "$0")" && pwd)
if ! command -v pg_ctlcluster >/dev/null || ! ls /usr/lib/postgresql/15/bin/postgres >/dev/null 2>&1; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql postgresql-contrib >/dev/null
fi
pg_ctlcluster 15 main start 2>/dev/null || true
for i in $(seq 1 30); do pg_isready -q -h localhost && break; sleep 1; done
psql_su() { su postgres -c "psql -v ON_ERROR_STOP=1 -qAt $*"; }
if [ -z "$(psql_su "-c \"select 1 from pg_roles where rolname='tvams'\"")" ]; then
  psql_su "-c \"create role tvams login password 'tvams'\""
fi
if [ "$2" = "--fresh" ]; then psql_su "-c \"drop database if exists $DB\""; fi
if [ -z "$(psql_su "-c \"select 1 from pg_database where datname='$DB'\"")" ]; then
  psql_su "-c \"create database $DB owner tvams encoding 'UTF8' template template0\""
  psql_su "-d $DB -c \"create extension if not exists citext\""
  for f in "$DIR"/*.sql; do
    PGPASSWORD=tvams psql -h localhost -U tvams -d "$DB" -v ON_ERROR_STOP=1 -q -f "$f" >/dev/null
  done
fi
