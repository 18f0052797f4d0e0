#!/bin/bash
# Stand-in for the radio module on the serial line: a socat pseudo-terminal loopback, so what the
# program writes comes straight back, as if the module answered with the same frames. Builds the
# preload library ptymodem.so when needed (it lets Mono set the modem lines on the pty), starts the
# loopback, exports LD_PRELOAD and WELTEZO_PORT (the port path), runs the given command and stops
# the loopback after it.
# Usage: stubs/loopback.sh command [args...]
set -e
stubs="$(cd "$(dirname "$0")" && pwd)"
if [ ! -f "$stubs/ptymodem.so" ] || [ "$stubs/ptymodem.c" -nt "$stubs/ptymodem.so" ]; then
    gcc -shared -fPIC -o "$stubs/ptymodem.so" "$stubs/ptymodem.c" -ldl
fi
dir="$(mktemp -d)"
export WELTEZO_PORT="$dir/ttyWelteZo"
socat PTY,link="$WELTEZO_PORT",raw,echo=0 PIPE &
socat_pid=$!
trap 'kill $socat_pid 2>/dev/null; rm -rf "$dir"' EXIT
for i in $(seq 50); do [ -e "$WELTEZO_PORT" ] && break; sleep 0.1; done
echo "Module stand-in (loopback) at $WELTEZO_PORT"
export LD_PRELOAD="$stubs/ptymodem.so${LD_PRELOAD:+:$LD_PRELOAD}"
"$@"
