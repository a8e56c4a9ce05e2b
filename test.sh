#!/usr/bin/env bash
# Builds both launchers and the stand-in, then runs each job as a user does, from temporary
# install folders laid out from out/ and the stand-in's builds; checks what the stand-in printed.
set -u
cd "$(dirname "$0")"
dotnet build -nologo -v q MPrinter.slnx || exit 1
stand=stubs/StandIn/bin/Debug
pass=0
fail=0
dirs=()

check()
{
    if [ "$2" == "$3" ]; then pass=$((pass + 1)); else fail=$((fail + 1)); printf 'FAIL %s\nwanted:\n%s\ngot:\n%s\n' "$1" "$2" "$3"; fi
}

new_install()
{
    d=$(mktemp -d)
    dirs+=("$d")
    cp out/MPrinterLauncher.exe out/MPrinterUninstaller.exe "$d"
}

# Prints the stand-in's lines for: file name, folder, arguments.
lines()
{
    printf '%s\n' "$@"
}

# The box titled $1 shows when the command after it starts, and the launcher is ended by its pid.
box()
{
    local title=$1 result=missing
    shift
    "$@" 2>/dev/null &
    local pid=$!
    timeout 60 xdotool search --sync --name "^$title\$" >/dev/null && result=shown
    kill $pid
    wait $pid 2>/dev/null
    check "box $title" shown $result
}

new_install
mkdir "$d/lib" "$d/bin"
cp $stand/net48/MPrinter.exe "$d/lib"
cp $stand/net48/MPrinter.exe "$d/bin"
check "lib/ over bin/" "$(lines MPrinter.exe "$d/lib" "My File.pdf" -p)" "$(mono "$d/MPrinterLauncher.exe" "My File.pdf" "" -p 2>&1)"
rm "$d/lib/MPrinter.exe"
check "bin/ fallback" "$(lines MPrinter.exe "$d/bin" "My File.pdf" -p)" "$(mono "$d/MPrinterLauncher.exe" "My File.pdf" "" -p 2>&1)"

new_install
cp $stand/net10.0/MPrinter.dll $stand/net10.0/MPrinter.runtimeconfig.json "$d"
check "dll through dotnet" "$(lines MPrinter.dll "$d" "My File.pdf" -p)" "$(mono "$d/MPrinterLauncher.exe" "My File.pdf" -p 2>&1)"
dll=$d

new_install
mkdir "$d/lib"
cp $stand/net48/MPrinter.exe "$d/lib/unins000.exe"
check "unins000 in lib/" "$(lines unins000.exe "$d/lib" /SILENT /NORESTART)" "$(mono "$d/MPrinterUninstaller.exe" /SILENT /NORESTART 2>&1)"
mv "$d/lib/unins000.exe" "$d"
check "unins000 at the root" "$(lines unins000.exe "$d" /SILENT)" "$(mono "$d/MPrinterUninstaller.exe" /SILENT 2>&1)"

coproc XVFB { Xvfb -displayfd 1 -nolisten tcp 2>/dev/null; }
read -r n <&"${XVFB[0]}"
export DISPLAY=:$n
new_install
box "MPrinter Launcher" mono "$d/MPrinterLauncher.exe"
box "MPrinter" env PATH=/nonexistent "$(command -v mono)" "$dll/MPrinterLauncher.exe"
box "MPrinter Uninstaller" mono "$d/MPrinterUninstaller.exe"
kill $XVFB_PID
rm -rf "${dirs[@]}"

echo "$pass passed, $fail failed"
[ $fail -eq 0 ]
