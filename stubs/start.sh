#!/usr/bin/env bash
# Starts the stand-in for the company's auth, API and download servers (stubs/N1Service) on this
# machine, at the product's own host names, and prints its PID (stop it with kill PID). Run as root:
# it trusts its own CA machine-wide (Mono's store too, through ca-certificates-mono) and maps the
# host names to 127.0.0.1 in /etc/hosts.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
svc=$here/N1Service
certs=$svc/certs
names="auth.service.example api.service.example uat-auth.service.example uat-api.service.example qa-auth.service.example qa-api.service.example downloads.example"

if [ ! -f "$certs/server.pem" ]; then
    mkdir -p "$certs"
    san=$(printf 'DNS:%s,' $names)
    # Each CA has a subject of its own: Mono's store files CAs by subject and would drop a new one with an old one's.
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=N1 service stand-in CA $(date +%s)" \
        -keyout "$certs/ca.key" -out "$certs/ca.pem" 2>/dev/null
    openssl req -newkey rsa:2048 -nodes -subj "/CN=auth.service.example" \
        -keyout "$certs/server.key" -out "$certs/server.csr" 2>/dev/null
    printf 'subjectAltName=%s\nextendedKeyUsage=serverAuth\n' "${san%,}" > "$certs/server.ext"
    openssl x509 -req -in "$certs/server.csr" -CA "$certs/ca.pem" -CAkey "$certs/ca.key" -CAcreateserial \
        -days 3650 -extfile "$certs/server.ext" -out "$certs/server.pem" 2>/dev/null
fi
# A file name of its own for each CA, so that update-ca-certificates hands it on as an added one.
trusted=/usr/local/share/ca-certificates/n1-service-stand-in-$(openssl x509 -in "$certs/ca.pem" -noout -serial | cut -d= -f2).crt
if [ ! -f "$trusted" ]; then
    rm -f /usr/local/share/ca-certificates/n1-service-stand-in*.crt
    cp "$certs/ca.pem" "$trusted"
    update-ca-certificates >/dev/null 2>&1
fi
grep -q ' downloads.example' /etc/hosts || echo "127.0.0.1 $names" >> /etc/hosts

dotnet build "$svc/N1Service.csproj" -c Release -o "$svc/bin/run" >/dev/null
cd "$svc"
Kestrel__Certificates__Default__Path="$certs/server.pem" Kestrel__Certificates__Default__KeyPath="$certs/server.key" \
    nohup dotnet bin/run/N1Service.dll --urls "https://127.0.0.1:443;https://127.0.0.1:8443" > "$certs/service.log" 2>&1 &
pid=$!
for _ in $(seq 60); do
    curl -s -o /dev/null https://downloads.example/Updater/ && curl -s -o /dev/null https://auth.service.example:8443/ && { echo "$pid"; exit 0; }
    kill -0 "$pid" 2>/dev/null || break
    sleep 1
done
echo "the service stand-in did not answer; see $certs/service.log" >&2
exit 1
