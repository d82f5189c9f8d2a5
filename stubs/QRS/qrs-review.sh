#!/bin/sh
# Stand-in for the QRS review program that QRSECG.Display starts (ExecutableFilePath in QRSECGConfig.xml, with -a).
# Like the add-in it reads QRSECGConfig.xml in the working directory, then the command file; for
# "SessionCommand:ReviewFromFile" it prints what it would show: the session type and the review file's name and size
# (also appended to the file QRS_REVIEW_LOG names, if set).
cfg=QRSECGConfig.xml
get() { v="$(sed -n "s|.*<$1>\(.*\)</$1>.*|\1|Ip" "$cfg" | head -n 1)"; if [ -n "$MONO_IOMAP" ]; then printf %s "$v" | tr '\\' /; else printf %s "$v"; fi; }
cmd="$(get CommandFilePath)"
file="$(get ReviewResultFilePath)"
grep -q '^SessionCommand:ReviewFromFile^' "$cmd" || { echo "QRS review: no review command in $cmd" >&2; exit 1; }
line="$(printf 'QRS review %s: %s %s %s bytes' "$*" "$(grep '^SessionType:' "$cmd" | tr -d '\r')" "$file" "$(wc -c < "$file" | tr -d ' ')")"
printf '%s\n' "$line"
[ -z "$QRS_REVIEW_LOG" ] || printf '%s\n' "$line" >> "$QRS_REVIEW_LOG"
