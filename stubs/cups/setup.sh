#!/usr/bin/env bash
# Installs Debian's CUPS when missing, adds the devfile backend (stand-in printer device), starts
# cupsd and adds the queues Label_Printer and Office_Printer, each writing to a file in $OUT.
set -euo pipefail
OUT=/tmp/printagent-printers
if ! command -v cupsd >/dev/null || ! command -v lp >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends cups-daemon cups-client >/dev/null
fi
install -m 0700 "$(dirname "$0")/devfile" /usr/lib/cups/backend/devfile
mkdir -p "$OUT" && chmod 1777 "$OUT"
if ! lpstat -r 2>/dev/null | grep -q 'is running'; then
    cupsd
    for _ in $(seq 50); do lpstat -r 2>/dev/null | grep -q 'is running' && break; sleep 0.2; done
fi
for queue in Label_Printer Office_Printer; do
    lpadmin -p "$queue" -E -v "devfile:$OUT/$queue" -m raw 2>/dev/null || lpadmin -p "$queue" -E -v "devfile:$OUT/$queue"
done
lpstat -e
