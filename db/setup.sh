#!/usr/bin/env bash
# Instala MariaDB (paquetes de Debian) donde falta, lo arranca y deja vacias las cinco bases
# (default, matriz, sucursal, local, internet) con el esquema de schema.sql, para el usuario backend.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe >/dev/null 2>&1 &)
  for i in $(seq 60); do mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb -e "create user if not exists 'backend'@'localhost' identified by 'backend';
  create user if not exists 'backend'@'127.0.0.1' identified by 'backend';"
for base in default matriz sucursal local internet; do
  mariadb -e "drop database if exists \`$base\`; create database \`$base\`;
    grant all on \`$base\`.* to 'backend'@'localhost'; grant all on \`$base\`.* to 'backend'@'127.0.0.1';"
  mariadb "$base" < schema.sql
done
