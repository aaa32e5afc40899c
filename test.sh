#!/usr/bin/env bash
# Starts the site on a freshly loaded database (start.sh), then runs the tests against it.
set -euo pipefail
cd "$(dirname "$0")"
./start.sh
dotnet test tests/TrlCodeMaintain.Tests.csproj -nologo
