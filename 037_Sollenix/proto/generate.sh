#!/usr/bin/env bash
# Regenerates src/Service/Models/Generated from proto/*.proto with protoc 3.23.3 (Google.Protobuf.Tools),
# leaving out the classes and enums that first-commit files of 037 declare.
set -euo pipefail
cd "$(dirname "$0")"
tools=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/google.protobuf.tools/3.23.3/tools)
out=../src/Service/Models/Generated; tmp=$(mktemp -d); mkdir -p $out
"$tools/linux_x64/protoc" -I. -I"$tools" --csharp_out=$tmp *.proto
declared=$(grep -hoE '^\s*(public |internal )?(sealed |static )?(partial )?(class|enum) \w+' ../src/Service/Models/*.cs | awk '{print $NF}' | sort -u)
for f in $tmp/*.cs; do echo -n "$(basename $f):"; python3 strip.py $f $out/$(basename $f) $declared; done
for f in $out/*.cs; do grep -qE "^  public .*(class|enum) " $f || rm $f; done
# global/*.proto: the Sollenix.Global.Model.Protobuf messages, leaving out what 037 src/Global/Model/Protobuf and 038 declare there.
gout=../src/Global/Model/Protobuf/Generated; mkdir -p $gout
"$tools/linux_x64/protoc" -Iglobal -I"$tools" --csharp_out=$tmp global/*.proto
declared=$(grep -hoE '^\s*(public |internal )?(sealed |static )?(partial )?(class|enum) \w+' ../src/Global/Model/Protobuf/*.cs ../../038_SollenixCommons/src/Sollenix/Global/Model/Protobuf/*.cs | awk '{print $NF}' | sort -u)
for f in global/*.proto; do g=$(basename $f .proto | sed -E 's/(^|_)(.)/\U\2/g').cs; echo -n "$g:"; python3 strip.py $tmp/$g $gout/$g $declared; done
rm -rf $tmp
