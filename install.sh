#!/usr/bin/env bash
# Installs what the program needs to build and run: Mono, its FastCGI server, nginx, slapd and an SMTP server (idempotent).
set -euo pipefail
need=()
for p in mono-complete mono-fastcgi-server4 nginx-light slapd ldap-utils python3-aiosmtpd; do
  dpkg -s "$p" >/dev/null 2>&1 || need+=("$p")
done
if [ ${#need[@]} -gt 0 ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq
  apt-get install -y -qq "${need[@]}" >/dev/null
fi
command -v dotnet >/dev/null || { echo "install.sh: the .NET SDK (dotnet) is needed" >&2; exit 1; }
