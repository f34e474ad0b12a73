# Sourced by tests/amazoh.Tests/run.sh and stubs/start.sh. Builds the Windows stand-in
# (kernel32.c, LD_PRELOAD), maps the program's '\' paths (MONO_IOMAP) and starts what the
# program needs on this machine: Xvfb when no DISPLAY is set, the product API stand-in on
# 127.0.0.1:18080 and Python's SMTP server on 127.0.0.1:25 (its mails go to $AMAZOH_MAILLOG).
# They stop when the sourcing shell exits.
stubs=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
export MONO_IOMAP=all AMAZOH_PROXY=127.0.0.1:18080 AMAZOH_MAILLOG=${AMAZOH_MAILLOG:-/tmp/amazoh-mail.log}
gcc -shared -fPIC -o "$stubs/libkernel32.so" "$stubs/kernel32.c" -ldl
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1024x768x24 >/dev/null 2>&1 &
  export DISPLAY=:99
fi
python3 "$stubs/productapi.py" 18080 2>/tmp/amazoh-productapi.log &
python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:25 >"$AMAZOH_MAILLOG" 2>&1 &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
sleep 1
export LD_PRELOAD="$stubs/libkernel32.so"
