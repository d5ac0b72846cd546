#!/usr/bin/env bash
# The project's test command: starts the database, builds every project in the solution and runs
# the tests under Mono with the xunit console runner. Exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")/.."
source scripts/env.sh
bash scripts/db.sh
dotnet build DormeRoServer.sln -nologo -v q -clp:ErrorsOnly
# The database is made by CreateDB's own Create, driven through its form under Xvfb; an Upgrade of
# it then runs as a no-op.
mariadb -h127.0.0.1 -uroot -p"$DORMERO_DB_ADMIN_PASS" -e "USE \`$DORMERO_DB_NAME\`" 2>/dev/null \
    || bash CreateDB/run-createdb.sh create
bash CreateDB/run-createdb.sh upgrade
# The web console and the kiosk endpoint, under nginx + fastcgi-mono-server4.
bash scripts/web.sh start
trap 'bash scripts/web.sh stop' EXIT
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
set +e
mono "$runner" tests/bin/Debug/Tests.dll -noshadow -parallel none | tee "$DORMERO_RUN/tests.log"
rc=${PIPESTATUS[0]}
set -e
# The closing line in the plain form: N passed, N failed.
awk -F'[:,]' '/Tests  Total:/ { t=$2; e=$4; f=$6; s=$8; printf "%d passed, %d failed, %d skipped\n", t-e-f-s, e+f, s }' "$DORMERO_RUN/tests.log"
exit $rc
