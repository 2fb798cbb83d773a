#!/usr/bin/env bash
# Stand-in for the browser's release server: lays out pub/firefox/releases/NAME/win32/en-US/
# "Firefox Setup NAME.exe" for each NAME given, each installer being stubs/firefox.cs built with
# mcs, and serves the tree on 127.0.0.1:PORT with Python's http.server. A NAME ending in "-" gets
# its folder but no installer. With "-- COMMAND", runs COMMAND with FIREFOX_DOWNLOAD_HOST pointing
# at the server, then stops the server and exits with COMMAND's status.
# Usage: stubs/release-server.sh PORT NAME... [-- COMMAND...]
set -e
port=$1
shift
root=$(mktemp -d)
mcs -out:"$root/firefox.exe" "$(dirname "$0")/firefox.cs" >/dev/null
while [ $# -gt 0 ] && [ "$1" != "--" ]; do
    case $1 in
        *-) mkdir -p "$root/pub/firefox/releases/${1%-}" ;;
        *) mkdir -p "$root/pub/firefox/releases/$1/win32/en-US"
           cp "$root/firefox.exe" "$root/pub/firefox/releases/$1/win32/en-US/Firefox Setup $1.exe" ;;
    esac
    shift
done
[ "$1" = "--" ] || exec python3 -m http.server "$port" --bind 127.0.0.1 --directory "$root"
shift
python3 -m http.server "$port" --bind 127.0.0.1 --directory "$root" >/dev/null 2>&1 &
server=$!
trap 'kill $server; rm -rf "$root"' EXIT
until python3 -c "import urllib.request; urllib.request.urlopen('http://127.0.0.1:$port/')" 2>/dev/null; do sleep 0.2; done
FIREFOX_DOWNLOAD_HOST=http://127.0.0.1:$port "$@"
