#!/usr/bin/env bash
# Starts this machine's PostgreSQL cluster (installing Debian's postgresql where it is missing) and
# loads a fresh database `gears`: src/GearsProcurement/Schema.sql, then the stand-in stubs/Gears.sql.
# Runs as root, and again without harm while the cluster runs.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v pg_lsclusters >/dev/null || [ -z "$(pg_lsclusters -h)" ]; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q postgresql
fi
read -r version cluster port status _ < <(pg_lsclusters -h | head -n 1)
[ "$status" = online ] || pg_ctlcluster "$version" "$cluster" start
export PGOPTIONS="-c client_min_messages=warning"
sql() { runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 -p "$port" "$@"; }
sql -c "ALTER ROLE postgres PASSWORD 'postgres'"
sql -c "DROP DATABASE IF EXISTS gears WITH (FORCE)" -c "CREATE DATABASE gears"
sql -d gears < src/GearsProcurement/Schema.sql
sql -d gears < stubs/Gears.sql
echo "database gears ready on port $port"
