#!/bin/bash
# Stand-in for the five tools the launcher starts (IFDCalc, IFDConvert, IFDFormula, IFDGeometry,
# IFDGraph), other programs that are not here. Laid out as IFD/<Tool>/<Tool>.exe, it says which
# tool it is and runs, under its own name, until it is closed.
echo "$(basename "$0" .exe) is running"
exec -a "$0" sleep infinity
