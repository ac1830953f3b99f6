#!/bin/bash
# Builds the module, its stand-ins, the example shell and the tests, then runs the tests under
# mono on a virtual X display.
set -e
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none
