#!/bin/sh
# Stand-in for the USB token (a device): makes a test CA and a signer certificate (digitalSignature, keyEncipherment,
# nonRepudiation) with openssl, puts the signer with its key in Mono's CurrentUser My store and the CA
# in the trusted store. The files stay in the folder given (default ~/.obsanor-token); signer.pfx's
# password is 1234. A second run leaves what the first made.
set -e
dir=${1:-$HOME/.obsanor-token}
mkdir -p "$dir"
cd "$dir"
[ -f signer.pfx ] && exit 0
openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days 3650 -keyout ca.key -out ca.crt \
  -subj "/CN=ObsaNor Test CA/O=ObsaNor Test" \
  -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
openssl req -newkey rsa:2048 -nodes -sha256 -keyout signer.key -out signer.csr \
  -subj "/CN=ObsaNor Test Signer/O=ObsaNor Test/L=Ha Noi/emailAddress=signer@example.com" 2>/dev/null
printf 'basicConstraints=CA:FALSE\nkeyUsage=critical,digitalSignature,nonRepudiation,keyEncipherment\n' > signer.ext
openssl x509 -req -sha256 -days 730 -in signer.csr -CA ca.crt -CAkey ca.key -CAcreateserial \
  -extfile signer.ext -out signer.crt 2>/dev/null
openssl pkcs12 -export -legacy -inkey signer.key -in signer.crt -certfile ca.crt -passout pass:1234 -out signer.pfx
certmgr -add -c Trust ca.crt > /dev/null
certmgr -add -c My signer.crt > /dev/null
certmgr -importKey -c -p 1234 My signer.pfx > /dev/null
echo "token: signer $(openssl x509 -noout -subject -in signer.crt) in CurrentUser My"
