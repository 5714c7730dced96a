#!/bin/bash
# Installs the Debian packages that the site and its tests need.
set -e
apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx-light mariadb-server libgdiplus
