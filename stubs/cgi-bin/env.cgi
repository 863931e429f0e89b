#!/usr/bin/env python3
# Stand-in for the web server's env.cgi that PngUploader posts to: answers with the request's
# environment and the size of what was uploaded. Served by
# `python3 -m http.server --cgi 80 --directory stubs`.
import os
import sys

length = int(os.environ.get("CONTENT_LENGTH") or 0)
body = sys.stdin.buffer.read(length)
print("Content-Type: text/plain")
print()
for key in sorted(os.environ):
    print(key + "=" + os.environ[key])
print("upload bytes=" + str(len(body)))
