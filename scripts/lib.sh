#!/usr/bin/env bash
# Shared steps of start.sh and test.sh: packages, build, private MariaDB, schema, web server.
set -euo pipefail
ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
RUN="$ROOT/.run"
DB_PORT=3307
SITE="$ROOT/002_Website/site"
MYSQL=(mysql --protocol=tcp -h127.0.0.1 -P"$DB_PORT" -uroot)
mkdir -p "$RUN"

install_packages() {
	local missing=()
	command -v mono >/dev/null || missing+=(mono-complete)
	command -v mariadbd >/dev/null || missing+=(mariadb-server)
	command -v nginx >/dev/null || missing+=(nginx-light)
	command -v fastcgi-mono-server4 >/dev/null || missing+=(mono-fastcgi-server4)
	command -v curl >/dev/null || missing+=(curl)
	if [ ${#missing[@]} -gt 0 ]; then
		apt-get update -qq
		DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}" >/dev/null
	fi
}

build() {
	(cd "$ROOT" && dotnet build SyleLix.sln -nologo -v q -clp:ErrorsOnly)
}

db_start() { # $1 = data folder
	local data="$1"
	if [ ! -d "$data/mysql" ]; then
		mariadb-install-db --no-defaults --user=root --datadir="$data" --auth-root-authentication-method=normal >/dev/null
		DB_FRESH=1
	fi
	mariadbd --no-defaults --user=root --datadir="$data" --port="$DB_PORT" --bind-address=127.0.0.1 \
		--socket="$RUN/mysqld.sock" --pid-file="$RUN/mysqld.pid" --log-error="$RUN/mysqld.err" \
		--character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci >/dev/null 2>&1 &
	for _ in $(seq 1 60); do
		"${MYSQL[@]}" -e "SELECT 1" >/dev/null 2>&1 && return 0
		sleep 1
	done
	echo "MariaDB did not start, see $RUN/mysqld.err" >&2
	return 1
}

db_load_schema() {
	"${MYSQL[@]}" -e "DROP DATABASE IF EXISTS sylelix; CREATE DATABASE sylelix;
		CREATE USER IF NOT EXISTS 'sylelix'@'127.0.0.1' IDENTIFIED BY 'sylelix';
		CREATE USER IF NOT EXISTS 'sylelix'@'localhost' IDENTIFIED BY 'sylelix';
		GRANT ALL ON sylelix.* TO 'sylelix'@'127.0.0.1'; GRANT ALL ON sylelix.* TO 'sylelix'@'localhost';
		GRANT SELECT ON mysql.proc TO 'sylelix'@'127.0.0.1'; GRANT SELECT ON mysql.proc TO 'sylelix'@'localhost';"
	for f in "$ROOT"/001_SyleLixLibrary/sql/*.sql; do
		"${MYSQL[@]}" sylelix < "$f"
	done
}

# stops our MariaDB on its port, also one started from another checkout
db_stop() {
	pkill -f "mariadbd .*--port=$DB_PORT" 2>/dev/null || true
	for _ in $(seq 1 30); do pgrep -f "mariadbd .*--port=$DB_PORT" >/dev/null || break; sleep 1; done
}

site_start() {
	mkdir -p "$RUN/nginx"
	sed -e "s|@RUN@|$RUN|g" -e "s|@SITE@|$SITE|g" -e "s|@ROOT@|$ROOT|g" "$ROOT/scripts/nginx.conf" > "$RUN/nginx/nginx.conf"
	MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:9000 \
		/logfile="$RUN/fastcgi.log" /loglevels=Error >"$RUN/fastcgi.out" 2>&1 &
	nginx -c "$RUN/nginx/nginx.conf" -p "$RUN/nginx" >"$RUN/nginx.out" 2>&1 &
	for _ in $(seq 1 120); do
		curl -sf -o /dev/null -m 60 http://127.0.0.1:8080/Index.aspx && return 0
		sleep 1
	done
	echo "The site did not answer, see $RUN/fastcgi.log" >&2
	return 1
}

# stops the web server on its ports, also one started from another checkout
site_stop() {
	local procs="fastcgi-mono-server4.*tcp:127.0.0.1:9000|nginx -c .*/\.run/nginx/nginx\.conf"
	pkill -f "$procs" 2>/dev/null || true
	for _ in $(seq 1 30); do pgrep -f "$procs" >/dev/null || break; sleep 1; done
}
