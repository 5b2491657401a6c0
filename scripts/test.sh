#!/usr/bin/env bash
# Builds SyleLix, starts a fresh private MariaDB and the site, runs the tests, stops what it started.
source "$(dirname "${BASH_SOURCE[0]}")/lib.sh"
install_packages
build
site_stop; db_stop
rm -rf "$RUN/testdb"
trap 'site_stop; db_stop' EXIT
db_start "$RUN/testdb"
db_load_schema
site_start
cd "$ROOT" && dotnet test tests/SyleLix.Tests/SyleLix.Tests.csproj --no-build -nologo "$@"
