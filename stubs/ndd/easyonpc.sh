#!/bin/sh
# Stand-in for the ndd EasyOnPC spirometry program that EasySpiro starts (EXEPATH in Filepath.xml). It reads the
# DralanoIn.xml command file from its exchange folder (NDD_EXCHANGE_DIR, default: the folder of this script) and, for a
# "PerformTest" command, writes the report of the test it performed - the PDF named by NDD_REPORT_PDF (unset = no test
# done) - to the command's "Attachment" path.
dir="${NDD_EXCHANGE_DIR:-$(dirname "$0")}"
# The add-in names the file "<FILEPATH>\DralanoIn.xml": a path when MONO_IOMAP maps backslashes, else one file name.
if [ -n "$MONO_IOMAP" ]; then in="$dir/DralanoIn.xml"; else in="$dir\\DralanoIn.xml"; fi
[ -f "$in" ] || { echo "EasyOnPC: no $in" >&2; exit 1; }
if [ "$(head -c 2 "$in" | od -An -tx1 | tr -d ' \n')" = "fffe" ]; then
    xml="$(iconv -f UTF-16 -t UTF-8 "$in" | tr -d '\r\n')"
else
    xml="$(tr -d '\r\n' < "$in")"
fi
printf %s "$xml" | grep -q '<Command Type="PerformTest"' || { echo "EasyOnPC: no PerformTest command" >&2; exit 1; }
attachment="$(printf %s "$xml" | sed -n 's|.*<Parameter Name="Attachment">\([^<]*\)</Parameter>.*|\1|p')"
[ -n "$MONO_IOMAP" ] && attachment="$(printf %s "$attachment" | tr '\\' /)"
printf 'EasyOnPC: %s\n' "$(printf %s "$xml" | sed -n 's|.*\(<Patient[ >].*</Patient>\).*|\1|p' | sed 's/>  */>/g')"
[ -n "$NDD_REPORT_PDF" ] && [ -f "$NDD_REPORT_PDF" ] || exit 0
cp "$NDD_REPORT_PDF" "$attachment"
