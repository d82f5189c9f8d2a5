#!/bin/sh
# Stand-in for the QRS "Office Medic" spirometry program that QRSSpirometry starts as "<ApplicationLocation>\Office Medic.exe -a"
# (ApplicationLocation is a registry value). It reads its command file "$HOME\Diagnostic Test Data\command.txt", the name
# the add-in writes: one file name with backslashes on Mono, or a path when MONO_IOMAP maps them (the file names below alike):
#   SessionCommand:Test        when QRS_SPIRO_REPORT names a report file (the spirometer's test; unset = no test done),
#                              records a session: appends "<AccountNumber> TAB <LastName> TAB <FirstName> TAB <MM/dd/yyyy HH:mm:ss>"
#                              to "$HOME\Diagnostic Test Data\Spiro\Session.txt"
#   SessionCommand:PrintToFile when the "Session Date/Time" is a recorded session, copies the report to "PDF Filename"
#   SessionCommand:Print       nothing (first start)
if [ -n "$MONO_IOMAP" ]; then s=/; else s='\'; fi
dir="$HOME${s}Diagnostic Test Data"
cmd="$dir${s}command.txt"
[ -f "$cmd" ] || exit 1
val() { sed -n "s|^$1:\(.*\)\^\r\{0,1\}$|\1|p" "$cmd" | head -n 1; }
printf 'Office Medic %s: %s\n' "$*" "$(tr -d '\r' < "$cmd" | tr '\n' ' ')"
case "$(val SessionCommand)" in
Test)
    [ -n "$QRS_SPIRO_REPORT" ] && [ -f "$QRS_SPIRO_REPORT" ] || exit 0
    [ "$s" = / ] && mkdir -p "$dir/Spiro"
    printf '%s\t%s\t%s\t%s\n' "$(val AccountNumber)" "$(val LastName)" "$(val FirstName)" "$(date '+%m/%d/%Y %H:%M:%S')" >> "$dir${s}Spiro${s}Session.txt" ;;
PrintToFile)
    grep -q "	$(val 'Session Date/Time')\$" "$dir${s}Spiro${s}Session.txt" || exit 1
    out="$(val 'PDF Filename')"
    [ "$s" = / ] && out="$(printf '%s' "$out" | tr '\\' /)"
    cp "$QRS_SPIRO_REPORT" "$out" ;;
esac
