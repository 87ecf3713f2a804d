#!/bin/sh
# Builds the launcher and lays out an install in ${1:-out}: the launcher in Starter/, the tool
# stand-ins in IFD/<Tool>/<Tool>.exe; then starts the launcher.
set -e
cd "$(dirname "$0")"
dir=${1:-out}
dotnet build src -o "$dir/Starter"
for tool in IFDCalc IFDConvert IFDFormula IFDGeometry IFDGraph; do
	mkdir -p "$dir/IFD/$tool"
	cp stubs/tools/tool.sh "$dir/IFD/$tool/$tool.exe"
done
MONO_IOMAP=all exec mono "$dir/Starter/AlviVan.exe"
