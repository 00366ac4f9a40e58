#!/usr/bin/env bash
# Makes throwaway test certificates in folder $1 (default: certs) with openssl: a root CA
# (ca.pem) and a server certificate for 127.0.0.1 / localhost signed by it, as PEM
# (server.pem, unencrypted PKCS#1 key server.key) and as PFX (server.pfx, password "example",
# holding the chain). Nothing here is for real use.
set -euo pipefail
mkdir -p "${1:-certs}" && cd "${1:-certs}"
printf '[ca]\nbasicConstraints=critical,CA:true\nkeyUsage=critical,keyCertSign,cRLSign\n[server]\nbasicConstraints=CA:false\nkeyUsage=digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\nsubjectAltName=IP:127.0.0.1,DNS:localhost\n' > ext.cnf
openssl genrsa -traditional -out ca.key 2048 2>/dev/null
openssl req -new -key ca.key -subj "/CN=ValreTix Example Root" -out ca.csr
openssl x509 -req -in ca.csr -signkey ca.key -days 30 -extfile ext.cnf -extensions ca -out ca.pem 2>/dev/null
openssl genrsa -traditional -out server.key 2048 2>/dev/null
openssl req -new -key server.key -subj "/CN=127.0.0.1" -out server.csr
openssl x509 -req -in server.csr -CA ca.pem -CAkey ca.key -CAcreateserial -days 30 -extfile ext.cnf -extensions server -out server.pem 2>/dev/null
openssl pkcs12 -export -in server.pem -inkey server.key -certfile ca.pem -passout pass:example \
    -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -out server.pfx
