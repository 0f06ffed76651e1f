#!/usr/bin/env bash
# Regenerates src/{Sciter/Types,UI/Models}/Generated from {sciter,ui}/NAME.proto with protoc 3.23.3
# (Google.Protobuf.Tools), leaving out the classes and enums that first-commit files of 034 declare.
# Usage: generate.sh [NAME ...] (default: every .proto)
set -euo pipefail
cd "$(dirname "$0")"
tools=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/google.protobuf.tools/3.23.3/tools)
tmp=$(mktemp -d)
for side in sciter:Sciter/Types ui:UI/Models; do
  dir=${side%%:*}; src=../src/${side#*:}
  declared=$(grep -hoE '^\s*(public |internal )?(sealed |static )?(partial )?(class|enum) \w+' $src/*.cs | grep -v partial | awk '{print $NF}' | sort -u)
  names=${*:-$(ls $dir/*.proto | xargs -n1 basename | sed 's/\.proto$//')}
  for n in $names; do
    "$tools/linux_x64/protoc" -I$dir -I"$tools" --csharp_out=$tmp $dir/$n.proto
    g=$(echo $n | sed -E 's/(^|_)(.)/\U\2/g').cs
    echo -n "$dir/$g:"; python3 ../../037_Sollenix/proto/strip.py $tmp/$g $tmp/s.cs $declared; cat -s $tmp/s.cs > $src/Generated/$g
  done
done
rm -rf $tmp
