#!/bin/bash
# Starts what the business layer's jobs need, each when it is not running: MariaDB on 127.0.0.1 as the
# MySQL server that keyword.dat's dblink names, with its database, user and schema, and the web
# stand-in (stubs/web/server.py) on 127.0.0.1:8089, which the code reaches with http_proxy=http://127.0.0.1:8089.
set -e
cd "$(dirname "$0")"
if ! mysqladmin ping --silent >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    (setsid mysqld_safe --bind-address=127.0.0.1 >/dev/null 2>&1 &)
    for i in $(seq 60); do mysqladmin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi
mysql <<'SQL'
create database if not exists aliexpress;
create user if not exists 'aliexpress'@'127.0.0.1' identified by 'aliexpress';
grant all on aliexpress.* to 'aliexpress'@'127.0.0.1';
SQL
mysql aliexpress < Aliexpress.bll/schema.sql
if ! curl -sf -x http://127.0.0.1:8089 http://timeservice.example/time.php >/dev/null; then
    (setsid python3 stubs/web/server.py 8089 >/dev/null 2>&1 &)
    for i in $(seq 20); do curl -sf -x http://127.0.0.1:8089 http://timeservice.example/time.php >/dev/null && break; sleep 0.5; done
fi
