#!/usr/bin/env bash
# Construye e inicia el sitio en http://127.0.0.1:8080/ con todo lo que necesita:
# PostgreSQL, smtp-sink (correo local), fastcgi-mono-server4 y nginx.
set -euo pipefail
cd "$(dirname "$(readlink -f "$0")")"
raiz=$(pwd)
export MONO_IOMAP=all

faltan=()
for p in mono-devel mono-fastcgi-server4 nginx-light postgresql-15 postfix; do
    dpkg -s "$p" >/dev/null 2>&1 || faltan+=("$p")
done
if ((${#faltan[@]})); then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${faltan[@]}"
fi

dotnet build src -v q -nologo

# Base de datos: rol, base y esquema cuando faltan
pg_ctlcluster 15 main start 2>/dev/null || true
until pg_isready -q -h 127.0.0.1; do sleep 1; done
sql() { su postgres -c "psql -qtA $*"; }
[ -n "$(sql "-c \"SELECT 1 FROM pg_roles WHERE rolname = 'asistencia'\"")" ] ||
    sql "-c \"CREATE ROLE asistencia LOGIN PASSWORD 'asistencia'\""
[ -n "$(sql "-c \"SELECT 1 FROM pg_database WHERE datname = 'asistencia'\"")" ] ||
    sql "-c \"CREATE DATABASE asistencia OWNER asistencia\""
export PGPASSWORD=asistencia
[ -n "$(psql -qtA -h 127.0.0.1 -U asistencia asistencia -c "SELECT to_regclass('usuarios')")" ] ||
    psql -q -h 127.0.0.1 -U asistencia asistencia -f src/App_Data/schema.sql

# Correo: smtp-sink escribe cada mensaje en correo/
mkdir -p correo && chmod 777 correo
pkill -f "smtp-sink .*127.0.0.1:2525" || true
/usr/sbin/smtp-sink -u nobody -d "$raiz/correo/%Y%m%d%H%M%S." 127.0.0.1:2525 10 &

# Sitio
pkill -f fastcgi-mono-server4 || true
while pgrep -f fastcgi-mono-server4 >/dev/null || [ -n "$(ss -Htan "( sport = :9000 )")" ]; do sleep 1; done
nohup fastcgi-mono-server4 --applications=/:"$raiz/src" --socket=tcp:127.0.0.1:9000 >/tmp/asistencia-fastcgi.log 2>&1 &
if [ -s /tmp/asistencia-nginx.pid ] && kill -0 "$(cat /tmp/asistencia-nginx.pid)" 2>/dev/null; then
    nginx -p "$raiz" -c nginx.conf -s reload
else
    nginx -p "$raiz" -c nginx.conf
fi
for i in $(seq 120); do curl -sf -o /dev/null http://127.0.0.1:8080/Banner.aspx && break; sleep 1; done
echo "Sitio en http://127.0.0.1:8080/"
