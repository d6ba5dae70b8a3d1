#!/bin/sh
# Builds the Simple MAPI stand-in (needs a C compiler). Mono finds it for DllImport("mapi32.dll")
# when this folder is in LD_LIBRARY_PATH.
cd "$(dirname "$0")" && cc -shared -fPIC -O2 -Wall -o libmapi32.so mapi32.c
