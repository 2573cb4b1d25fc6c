#!/usr/bin/env bash
# Stand-in for the spectrometer software's installation that InstrumentSimulatorSetup edits:
# lays down, for the folder named, a program folder and a data folder set up for an iS50
# (omnicsettings.ini, Param\ with the iS50 files, Param\Support\<model>\ with each model's
# .con/.exp/.par files and the iS5 and iS50 .spa spectra, Simulator\ with the iS50 spectra), and
# the registry keys HKLM\SOFTWARE\Veltara Instrument\Omnic (DataDirectory, Directory),
# ...\Omnic\DLLs\SeriesDLL and ...\Bench (Driver), replacing the Omnic and Bench keys found there.
# The keys go through Mono's registry (Microsoft.Win32.Registry), which keeps them in files.
# Usage: make-install.sh FOLDER (its Program and Data folders are made afresh)
set -euo pipefail
[ $# -eq 1 ] || { echo "usage: $0 FOLDER" >&2; exit 2; }
mkdir -p "$1"
root=$(cd "$1" && pwd)
prog="$root/Program"
data="$root/Data"
rm -rf "$prog" "$data"
mkdir -p "$prog" "$data/Param" "$data/Simulator"

# each model's files, holding the model and file name so a copy shows where it came from
for spec in "iS5 default.con complete.con Default.exp veltarausb.par Background.spa Sample.spa" \
            "iS10 Default.con Default.exp veltarausb.par" \
            "iS50 Default.con Default.exp nicsimulator.par Background.spa Sample.spa" \
            "6700 Default.con Default.exp veltarausb.par"; do
    set -- $spec
    model=$1; shift
    mkdir -p "$data/Param/Support/$model"
    for f in "$@"; do
        echo "$model $f" > "$data/Param/Support/$model/$f"
    done
done
cp "$data/Param/Support/iS50/"{Default.con,Default.exp,nicsimulator.par} "$data/Param/"
cp "$data/Param/Support/iS50/"*.spa "$data/Simulator/"
printf '[FILES]\r\nCurrentInstrument=2\r\n[OMNICPriv]\r\nPrivilegeLevel=Basic\r\n' > "$data/omnicsettings.ini"

PROG="$prog" DATA="$data" csharp -e '
Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Veltara Instrument\Omnic", false);
Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Veltara Instrument\Bench", false);
var omnic = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Veltara Instrument\Omnic");
omnic.SetValue("DataDirectory", Environment.GetEnvironmentVariable("DATA"));
omnic.SetValue("Directory", Environment.GetEnvironmentVariable("PROG"));
omnic.CreateSubKey(@"DLLs\SeriesDLL").Close();
omnic.Close();
var bench = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Veltara Instrument\Bench");
bench.SetValue("Driver", Environment.GetEnvironmentVariable("PROG") + "/veltarausb.dll");
bench.Close();
'
echo "$root"
