#!/bin/bash
# Stand-in for the .NET Framework 4 installer's registry entry
# HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full (Version), which the project's code reads
# and which is absent under Mono. Writes that key into Mono's registry (key folders in lower case, one
# values.xml each, in the form Mono itself writes). Idempotent. Run as root.
# The version is 4.0's (4.0.30319; 4.0 wrote no Release value): the code encodes a mail's subject and sender
# once more from 4.5 on, because 4.5's MailMessage decodes them; Mono's System.Net.Mail does not decode them,
# as 4.0's did not, so with a 4.5+ version the saved mails would carry doubly encoded subjects and senders.
set -e
dir="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/microsoft/net framework setup/ndp/v4/full"
mkdir -p "$dir"
cat > "$dir/values.xml" <<'XML'
<values>
<value name="Version"
type="string">4.0.30319</value>
</values>
XML
echo "written: $dir/values.xml"
