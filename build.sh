#!/usr/bin/env bash
# Builds the library, the stand-ins in stubs/, the example and the tests into bin/.
# "./build.sh test" then runs the tests with nunit-console (run it under xvfb-run, see README.md).
set -e
cd "$(dirname "$0")"
mkdir -p bin
gcc -shared -fPIC -Wall -O2 -o bin/libnetapi32stub.so stubs/native/netapi32.c
gcc -shared -fPIC -Wall -O2 -o bin/libreslibstub.so stubs/native/reslib.c /usr/lib/libgdiplus.so.0
cp stubs/native/INSITEUtilities.Net.dll.config bin/
xbuild /nologo /v:minimal example/Example.csproj
xbuild /nologo /v:minimal tests/INSITEUtilities.Tests.csproj
if [ "$1" = test ]; then
    # The tests write the machine registry's settings; they get a registry of their own.
    registry=$(mktemp -d)
    status=0
    MONO_REGISTRY_PATH=$registry nunit-console -nologo bin/INSITEUtilities.Tests.dll -xml=bin/TestResult.xml || status=$?
    rm -rf "$registry"
    exit $status
fi
