#!/bin/bash
# Starts the site at http://127.0.0.1:$PORT/ (8080): MariaDB, the database $DB (torletia, made from
# db/*.sql when missing), the build, fastcgi-mono-server4 and nginx with a config of its own.
# WEBROOT=dir serves a copy of the web root there (the tests use one, on their own database).
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGI=$((PORT + 1000))
DB=${DB:-torletia}
root=$PWD/001_TorleTia/src/CompanySite/Web
run=/tmp/torletia-$PORT
pgrep -x mariadbd > /dev/null || service mariadb start > /dev/null 2>&1
mysql -e "CREATE USER IF NOT EXISTS 'torletia'@'localhost' IDENTIFIED BY 'torletia';
	GRANT ALL ON \`$DB\`.* TO 'torletia'@'localhost'"
if ! mysql -e "USE \`$DB\`" 2> /dev/null; then
	mysql -e "CREATE DATABASE \`$DB\` CHARACTER SET utf8mb4"
	cat db/*.sql | mysql "$DB"
fi
dotnet build TorleTia.csproj -nologo -v q
if [ -n "$WEBROOT" ]; then
	rm -rf "$WEBROOT" && cp -r "$root" "$WEBROOT"
	sed -i "s/Database=torletia;/Database=$DB;/; s#127.0.0.1:8080/#127.0.0.1:$PORT/#" "$WEBROOT/web.config"
	root=$WEBROOT
fi
mkdir -p "$run"
for pid in "$run"/*.pid; do [ -f "$pid" ] && kill "$(cat "$pid")" 2> /dev/null || true; done
sleep 1
cat > "$run/nginx.conf" <<NGINX
daemon on;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
	access_log off;
	client_max_body_size 10m;
	client_body_temp_path $run;
	fastcgi_temp_path $run;
	server {
		listen 127.0.0.1:$PORT;
		location / {
			root $root;
			index Index.aspx;
			fastcgi_pass 127.0.0.1:$FCGI;
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
		}
	}
}
NGINX
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$FCGI \
	< /dev/null > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -c "$run/nginx.conf" -p "$run" < /dev/null 2>> "$run/nginx-error.log"
echo "The site is at http://127.0.0.1:$PORT/"
