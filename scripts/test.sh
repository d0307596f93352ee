#!/usr/bin/env bash
# Builds the solution and runs the tests against a freshly loaded database `cdms`.
set -euo pipefail
cd "$(dirname "$0")/.."

mariadb-admin ping >/dev/null 2>&1 || service mariadb start
bash Database/load.sh
sh scripts/outside-services.sh

dotnet build Zalbevan.CDMS.slnx -nologo -clp:ErrorsOnly
dotnet test Tests/Zalbevan.CDMS.Tests.csproj -nologo
