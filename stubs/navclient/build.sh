#!/bin/sh
# Builds the Navision client stand-in (needs a C compiler and libsqlite3-dev). Mono finds it for
# DllImport("ole32.dll") / ("oleaut32.dll") when this folder is in LD_LIBRARY_PATH.
cd "$(dirname "$0")" && cc -shared -fPIC -O2 -Wall -o libole32.so ole32.c -lsqlite3 && ln -sf libole32.so liboleaut32.so
