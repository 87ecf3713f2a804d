#!/bin/sh
# Builds the launcher and lays out an install in out/: the launcher in Starter/, the tool
# stand-ins in IFD/<Tool>/<Tool>.exe; then starts the launcher.
set -e
cd "$(dirname "$0")"
dotnet build src -o "out/Starter"
for tool in IFDCalc IFDConvert IFDFormula IFDGeometry IFDGraph; do
	mkdir -p "out/IFD/$tool"
	cp stubs/tools/tool.sh "out/IFD/$tool/$tool.exe"
done
MONO_IOMAP=all exec mono "out/Starter/AlviVan.exe"
