#!/bin/bash
# Installs what a new machine lacks to build, test and run the program: Mono, Xvfb, PostgreSQL.
set -e
missing=""
command -v mono >/dev/null || missing="$missing mono-complete"
command -v xvfb-run >/dev/null || missing="$missing xvfb xauth"
ls /usr/lib/postgresql/15/bin/postgres >/dev/null 2>&1 || missing="$missing postgresql postgresql-contrib"
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
