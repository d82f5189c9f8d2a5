#!/bin/sh
# Installs the QRS program stand-ins for a try: "Office Medic" into DIR and the Mono registry values that
# QRSSpirometry reads (HKLM ...\QRS Diagnostic\Cardioview 32 ApplicationLocation = DIR, the Office_Medic keys
# under HKLM and HKCU). Mono keeps HKLM in $MONO_REGISTRY_PATH (default /etc/mono/registry) and HKCU in $HOME/.mono/registry.
# Usage: stubs/QRS/install.sh DIR
set -e
dir="$(cd "${1:?usage: install.sh DIR}" && pwd)"
here="$(cd "$(dirname "$0")" && pwd)"
# The add-in checks for "<ApplicationLocation>\Office Medic.exe" (one file name beside DIR unless MONO_IOMAP maps it)
# and Mono starts "<ApplicationLocation>/Office Medic.exe": both names get the stand-in.
for f in "$dir/Office Medic.exe" "$dir\\Office Medic.exe"; do cp "$here/office-medic.sh" "$f"; chmod +x "$f"; done
lm="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software"
cu="$HOME/.mono/registry/CurrentUser/software"
mkdir -p "$lm/qrs diagnostic/cardioview 32" "$lm/qrs_diagnostic_oem/office_medic" "$cu/qrs_diagnostic_oem/office_medic"
printf '<values>\n<value name="ApplicationLocation" type="string">%s</value>\n</values>\n' "$dir" > "$lm/qrs diagnostic/cardioview 32/values.xml"
