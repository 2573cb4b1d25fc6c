#!/bin/sh
# Makes the sample installation media for Setup in DEST (default /tmp/samplemedia; the
# path must be lower case, as Setup lower-cases every media path): the XML files of
# Setup/SampleMedia, the built Setup.exe beside them (the media root is Setup.exe's folder), and
# installers built from text with msitools' msibuild:
#   10_alpha/alpha.msi            Sample Alpha 2.0.0, MSI only; its Upgrade table finds Alpha 1.0.0
#   20_beta/beta.txt + beta.msi   Sample Beta, described by a .txt descriptor, with a child installer
#   20_beta/10_gamma/gamma.msi    Sample Gamma, the child, run after Beta succeeds
#   30_delta/setup.exe+delta.msi  Sample Delta, a setup.exe-style installer (stand-in script running msiexec)
#   40_alphafix/alphafix.msp      a patch of Alpha 2.0.0 to 2.0.1, with its valbeza_alphafix.tpi
#   WIS/windowsinstaller-kb893803-v2-x86.exe   the Windows Installer update stand-in
#   SamplePlugIn.dll             the sample plug-in (stubs/plugin, compiled with mcs; NO_PLUGIN=1 leaves it out)
#   msiexec.exe                  the msiexec stand-in (stubs/msiexec, built by dotnet build; Setup starts it and
#                                reads its version from the current folder, so Setup is started from DEST)
# DRIVER=1 adds 50_driver (Sample Driver 4.0.0, a .txt descriptor of Type=driver) for the driver media comparison.
# DELTA_EXITCODE=3010 (or 1602 ...) makes Delta's msiexec end with that code (its MSI Properties property).
# and DEST-old/alpha.msi, Sample Alpha 1.0.0, to install first (msiexec.exe /i) so that 2.0.0 upgrades it.
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
ROOT=$(cd "$HERE/../.." && pwd)
DEST=${1:-/tmp/samplemedia}
BIN=${SETUP_BIN:-$ROOT/Setup/bin/Debug/net48}
rm -rf "$DEST" "$DEST-old"
mkdir -p "$DEST" "$DEST-old"
cp "$ROOT"/Setup/SampleMedia/*.xml "$DEST"/ 2>/dev/null || true
if [ -f "$BIN/Setup.exe" ]; then
	cp "$BIN"/*.exe "$BIN"/*.dll "$DEST"/
	cp "$BIN"/*.config "$DEST"/ 2>/dev/null || true
fi
# Under Mono, Environment.SystemDirectory is empty, so the folder Setup starts msiexec.exe from (and reads
# its Windows Installer version from) is the current one: the media root, where Setup is started.
MSIEXEC=${MSIEXEC_BIN:-$ROOT/stubs/msiexec/bin/Debug/net48}/msiexec.exe
[ -f "$MSIEXEC" ] && cp "$MSIEXEC" "$DEST"/
# The sample plug-in (stubs/plugin) beside Setup.exe, unless NO_PLUGIN is set.
if [ -f "$DEST/Setup.exe" ] && [ -z "$NO_PLUGIN" ]; then
	mcs -nologo -target:library -r:"$DEST/Setup.exe" -r:System.Windows.Forms -out:"$DEST/SamplePlugIn.dll" "$HERE/../plugin/SamplePlugIn.cs"
fi

# package FILE PRODUCTCODE NAME VERSION UPGRADECODE [PROP=VALUE ...]: an .msi with a Property table
package() {
	file=$1 code=$2 name=$3 version=$4 upgrade=$5
	shift 5
	tmp=$(mktemp -d)
	printf 'Property\tValue\ns72\tl0\nProperty\tProperty\n' > "$tmp/Property.idt"
	printf 'ProductCode\t%s\nProductName\t%s\nProductVersion\t%s\nUpgradeCode\t%s\nProductLanguage\t1033\nManufacturer\tBrimerel\n' \
		"$code" "$name" "$version" "$upgrade" >> "$tmp/Property.idt"
	for prop in "$@"; do
		printf '%s\t%s\n' "${prop%%=*}" "${prop#*=}" >> "$tmp/Property.idt"
	done
	msibuild "$file" -i "$tmp/Property.idt"
	rm -rf "$tmp"
}

# upgrade FILE UPGRADECODE VERSIONMIN VERSIONMAX ATTRIBUTES ACTIONPROPERTY: an Upgrade table row
upgrade() {
	tmp=$(mktemp -d)
	printf 'UpgradeCode\tVersionMin\tVersionMax\tLanguage\tAttributes\tRemove\tActionProperty\n' > "$tmp/Upgrade.idt"
	printf 's38\tS20\tS20\tS255\ti4\tS255\ts72\nUpgrade\tUpgradeCode\tVersionMin\tVersionMax\tLanguage\tAttributes\n' >> "$tmp/Upgrade.idt"
	printf '%s\t%s\t%s\t\t%s\t\t%s\n' "$2" "$3" "$4" "$5" "$6" >> "$tmp/Upgrade.idt"
	msibuild "$1" -i "$tmp/Upgrade.idt"
	rm -rf "$tmp"
}

ALPHA_UP='{A1A1A1A1-0000-4000-8000-0000000000FF}'
mkdir -p "$DEST/10_alpha"
package "$DEST-old/alpha.msi" '{A1A1A1A1-0000-4000-8000-000000000001}' 'Sample Alpha' 1.0.0 "$ALPHA_UP"
package "$DEST/10_alpha/alpha.msi" '{A1A1A1A1-0000-4000-8000-000000000002}' 'Sample Alpha' 2.0.0 "$ALPHA_UP" PriorityOrder=1
upgrade "$DEST/10_alpha/alpha.msi" "$ALPHA_UP" 1.0.0 2.0.0 257 OLDALPHAFOUND

mkdir -p "$DEST/20_beta/10_gamma"
package "$DEST/20_beta/beta.msi" '{B2B2B2B2-0000-4000-8000-000000000001}' 'Sample Beta' 1.5.0 '{B2B2B2B2-0000-4000-8000-0000000000FF}'
upgrade "$DEST/20_beta/beta.msi" '{B2B2B2B2-0000-4000-8000-0000000000FF}' 1.0.0 1.5.0 256 OLDBETAFOUND
printf '[FileSettings]\r\nProductName=Sample Beta\r\nPriorityOrder=2\r\nProductDir=20_beta\r\nInstallName=beta.msi\r\nProperties=BETAMODE=FULL\r\n' > "$DEST/20_beta/beta.txt"
package "$DEST/20_beta/10_gamma/gamma.msi" '{C3C3C3C3-0000-4000-8000-000000000001}' 'Sample Gamma' 1.0.0 '{C3C3C3C3-0000-4000-8000-0000000000FF}' PriorityOrder=1
upgrade "$DEST/20_beta/10_gamma/gamma.msi" '{C3C3C3C3-0000-4000-8000-0000000000FF}' 0.1.0 1.0.0 256 OLDGAMMAFOUND

mkdir -p "$DEST/30_delta"
package "$DEST/30_delta/delta.msi" '{D4D4D4D4-0000-4000-8000-000000000001}' 'Sample Delta' 3.0.0 '{D4D4D4D4-0000-4000-8000-0000000000FF}' PriorityOrder=3 \
	${DELTA_EXITCODE:+Properties=STANDIN_EXITCODE=$DELTA_EXITCODE}
upgrade "$DEST/30_delta/delta.msi" '{D4D4D4D4-0000-4000-8000-0000000000FF}' 1.0.0 3.0.0 256 OLDDELTAFOUND
cp "$HERE/setup.exe" "$DEST/30_delta/setup.exe"

mkdir -p "$DEST/40_alphafix"
tmp=$(mktemp -d)
printf 'TargetProductCode\tTargetVersion\tUpdatedVersion\tUpgradeCode\ns38\ts20\tS20\tS38\nTargetProduct\tTargetProductCode\n' > "$tmp/TargetProduct.idt"
printf '{A1A1A1A1-0000-4000-8000-000000000002}\t2.0.0\t2.0.1\t%s\n' "$ALPHA_UP" >> "$tmp/TargetProduct.idt"
msibuild "$DEST/40_alphafix/alphafix.msp" -s 'Sample Alpha Fix' Brimerel '{A1A1A1A1-0000-4000-8000-000000000002}' '{E5E5E5E5-0000-4000-8000-000000000001}'
msibuild "$DEST/40_alphafix/alphafix.msp" -i "$tmp/TargetProduct.idt"
rm -rf "$tmp"
printf '[FileSettings]\r\nProductName=Sample Alpha Fix\r\nMSIProductName=Sample Alpha\r\nPriorityOrder=1\r\nTargetProductType=Normal\r\n' > "$DEST/40_alphafix/valbeza_alphafix.tpi"

if [ -n "$DRIVER" ]; then
	mkdir -p "$DEST/50_driver"
	package "$DEST/50_driver/driver.msi" '{F6F6F6F6-0000-4000-8000-000000000001}' 'Sample Driver' 4.0.0 '{F6F6F6F6-0000-4000-8000-0000000000FF}'
	upgrade "$DEST/50_driver/driver.msi" '{F6F6F6F6-0000-4000-8000-0000000000FF}' 1.0.0 4.0.0 256 OLDDRIVERFOUND
	printf '[FileSettings]\r\nProductName=Sample Driver\r\nPriorityOrder=4\r\nType=driver\r\nProductDir=50_driver\r\nInstallName=driver.msi\r\nVer=4.0.0\r\nUpgradeCode={F6F6F6F6-0000-4000-8000-0000000000FF}\r\nProductCode={F6F6F6F6-0000-4000-8000-000000000001}\r\n' > "$DEST/50_driver/driver.txt"
fi

mkdir -p "$DEST/WIS"
cp "$HERE/windowsinstaller.exe" "$DEST/WIS/windowsinstaller-kb893803-v2-x86.exe"
chmod +x "$DEST/30_delta/setup.exe" "$DEST/WIS/windowsinstaller-kb893803-v2-x86.exe"
echo "sample media in $DEST"
