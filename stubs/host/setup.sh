#!/usr/bin/env bash
# Host set-up stand-in: marks the Snapshot Agent and the VSS H/W Provider installed, as their
# installers do on Windows, by writing their "App Paths" InstallPath values into Mono's emulated
# registry (HKEY_LOCAL_MACHINE lives under /etc/mono/registry/LocalMachine).
set -e
key="/etc/mono/registry/LocalMachine/software/microsoft/windows/currentversion/app paths"
for app in "snapshot agent.exe:Snapshot Agent" "vsshwprovider.exe:VSS HW Provider"; do
    mkdir -p "$key/${app%%:*}"
    printf '<values>\n<value name="InstallPath"\ntype="string">C:\\Program Files\\ZENRATEC\\%s\\</value>\n</values>\n' "${app#*:}" > "$key/${app%%:*}/values.xml"
done
