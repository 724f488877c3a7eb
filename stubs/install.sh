#!/bin/sh
# Builds the stand-in for the Windows ODBC text driver (textodbc.c) and registers it with unixODBC
# under the driver name that src/UPCDatabase.cs asks for. Needs unixodbc-dev and odbcinst; run as root.
set -e
cc -shared -fPIC -O2 -o /usr/local/lib/libtextodbc.so "$(dirname "$0")/textodbc.c"
odbcinst -i -d -r <<INI
[Microsoft Text Driver (*.txt; *.csv)]
Description=CSV text driver stand-in (stubs/textodbc.c)
Driver=/usr/local/lib/libtextodbc.so
INI
