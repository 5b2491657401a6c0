#!/usr/bin/env bash
# Builds SyleLix, starts MariaDB (keeping its data in .run/db) and the site, prints the URL.
source "$(dirname "${BASH_SOURCE[0]}")/lib.sh"
install_packages
build
site_stop; db_stop
DB_FRESH=0
db_start "$RUN/db"
[ "$DB_FRESH" = 1 ] && db_load_schema
site_start
echo "SyleLix is running at http://127.0.0.1:8080/"
