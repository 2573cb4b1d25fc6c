#!/usr/bin/env bash
# Stand-in for the spectrometer software running: holds its mutex NicoletOmnicMutex and starts
# InstrumentSimulatorSetup in the same Mono process (Mono's named mutexes are not seen by
# other processes). Usage: running.sh PATH/TO/InstrumentSimulatorSetup.exe
set -euo pipefail
[ $# -eq 1 ] || { echo "usage: $0 PATH/TO/InstrumentSimulatorSetup.exe" >&2; exit 2; }
EXE=$(realpath "$1") csharp -e '
var omnic = new System.Threading.Mutex(true, "NicoletOmnicMutex");
var main = System.Reflection.Assembly.LoadFrom(Environment.GetEnvironmentVariable("EXE")).EntryPoint;
object exitCode = main.Invoke(null, null);
omnic.ReleaseMutex();
'
