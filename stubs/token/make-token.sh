#!/bin/sh
# Stand-in for the USB token (a device): makes a test CA and a signer certificate (digitalSignature, keyEncipherment,
# nonRepudiation) with openssl, puts the signer with its key in Mono's CurrentUser My store and the CA
# in the trusted store. The files stay in the folder given (default ~/.obsanor-token); signer.pfx's
# password is 1234. A second run leaves what the first made, unless its key is one that Mono can't load.
set -e
dir=${1:-$HOME/.obsanor-token}
mono=${XDG_CONFIG_HOME:-$HOME/.config}/.mono
mkdir -p "$dir"
cd "$dir"
# Mono hands a stored key on to its TLS library with every part at its full length, and a part that then starts with a
# zero byte (a private exponent of 255 bytes, say: about one key in eight) is refused there: the certificate comes out
# of the store without its private key. Such a key is made again.
full() {
  openssl rsa -in "$1" -noout -text 2>/dev/null | awk '/^[a-zA-Z]/ { s = $1; next } { gsub(/[ :]/, ""); h[s] = h[s] $0 }
    END { for (s in h) { sub(/^(00)+/, "", h[s]); n[s] = length(h[s]) / 2 }
          exit !(n["privateExponent:"] == 256 && n["prime1:"] == 128 && n["prime2:"] == 128 && n["exponent1:"] == 128 &&
                 n["exponent2:"] == 128 && n["coefficient:"] == 128) }'
}
if [ -f signer.pfx ] && ! full signer.key; then
  for c in signer.crt ca.crt; do
    openssl x509 -in $c -outform der -out $c.der
    for f in "$mono"/certs/*/*.cer; do cmp -s "$f" $c.der && rm -f "$f"; done
    rm -f $c.der
  done
  rm -f signer.pfx signer.key
fi
if [ ! -f signer.pfx ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -sha256 -days 3650 -keyout ca.key -out ca.crt \
    -subj "/CN=ObsaNor Test CA/O=ObsaNor Test" \
    -addext "basicConstraints=critical,CA:TRUE" -addext "keyUsage=critical,keyCertSign,cRLSign" 2>/dev/null
  until [ -f signer.key ] && full signer.key; do openssl genrsa -out signer.key 2048 2>/dev/null; done
  openssl req -new -key signer.key -sha256 -out signer.csr \
    -subj "/CN=ObsaNor Test Signer/O=ObsaNor Test/L=Ha Noi/emailAddress=signer@example.com" 2>/dev/null
  printf 'basicConstraints=CA:FALSE\nkeyUsage=critical,digitalSignature,nonRepudiation,keyEncipherment\n' > signer.ext
  openssl x509 -req -sha256 -days 730 -in signer.csr -CA ca.crt -CAkey ca.key -CAcreateserial \
    -extfile signer.ext -out signer.crt 2>/dev/null
  openssl pkcs12 -export -legacy -inkey signer.key -in signer.crt -certfile ca.crt -passout pass:1234 -out signer.pfx
  certmgr -add -c Trust ca.crt > /dev/null
  certmgr -add -c My signer.crt > /dev/null
  certmgr -importKey -c -p 1234 My signer.pfx > /dev/null
fi
# As a token's driver and a trusted CA set up Windows: there the store "MY" (X509Store(StoreLocation)'s name) is "My",
# where Mono's names are case-sensitive; and Mono's certificate checks trust the CAs in new-certs/Trust, named by the
# CA's subject hash.
mkdir -p "$mono/certs/My" "$mono/new-certs/Trust"
if [ ! -L "$mono/certs/MY" ]; then
  [ -d "$mono/certs/MY" ] && find "$mono/certs/MY" -type f -exec mv {} "$mono/certs/My/" \; && rm -r "$mono/certs/MY"
  ln -s My "$mono/certs/MY"
fi
cp ca.crt "$mono/new-certs/Trust/$(openssl x509 -hash -noout -in ca.crt).0"
echo "token: signer $(openssl x509 -noout -subject -in signer.crt) in CurrentUser My"
