#!/bin/bash
# Stand-in for the .NET Framework 4.8 installer's registry entry
# HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full (Version, Release), which the project's code reads
# and which is absent under Mono. Writes that key into Mono's registry (key folders in lower case, one
# values.xml each, in the form Mono itself writes). Idempotent. Run as root.
set -e
dir="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/microsoft/net framework setup/ndp/v4/full"
mkdir -p "$dir"
cat > "$dir/values.xml" <<'XML'
<values>
<value name="Version"
type="string">4.8.03761</value>
<value name="Release"
type="int">528040</value>
</values>
XML
echo "written: $dir/values.xml"
