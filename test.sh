#!/usr/bin/env bash
# Builds everything and runs the tests under Mono (xunit on net48), on a virtual display.
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all PATH="$PWD/stubs/bin:$PATH"
dotnet build Pelmetro.slnx
xvfb-run -a dotnet test Pelmetro.slnx --no-build "$@"
