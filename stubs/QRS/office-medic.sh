#!/bin/sh
# Stand-in for the QRS "Office Medic" spirometry program that QRSSpirometry starts as "<ApplicationLocation>\Office Medic.exe -a"
# (install it there with stubs/QRS/install.sh). It reads its command file "$HOME/Diagnostic Test Data/command.txt":
#   SessionCommand:Test        when QRS_SPIRO_REPORT names a report file (the spirometer's test; unset = no test done),
#                              records a session: appends "<AccountNumber> TAB <LastName> TAB <FirstName> TAB <MM/dd/yyyy HH:mm:ss>"
#                              to "$HOME/Diagnostic Test Data/Spiro/Session.txt"
#   SessionCommand:PrintToFile when the "Session Date/Time" is a recorded session, copies the report to "PDF Filename"
#   SessionCommand:Print       nothing (first start)
dir="$HOME/Diagnostic Test Data"
cmd="$dir/command.txt"
[ -f "$cmd" ] || exit 1
val() { sed -n "s|^$1:\(.*\)\^\r\{0,1\}$|\1|p" "$cmd" | head -n 1; }
echo "Office Medic $*: $(tr -d '\r' < "$cmd" | tr '\n' ' ')"
case "$(val SessionCommand)" in
Test)
    [ -n "$QRS_SPIRO_REPORT" ] && [ -f "$QRS_SPIRO_REPORT" ] || exit 0
    mkdir -p "$dir/Spiro"
    printf '%s\t%s\t%s\t%s\n' "$(val AccountNumber)" "$(val LastName)" "$(val FirstName)" "$(date '+%m/%d/%Y %H:%M:%S')" >> "$dir/Spiro/Session.txt" ;;
PrintToFile)
    grep -q "	$(val 'Session Date/Time')\$" "$dir/Spiro/Session.txt" || exit 1
    cp "$QRS_SPIRO_REPORT" "$(val 'PDF Filename' | tr '\\' '/')" ;;
esac
