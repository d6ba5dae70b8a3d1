#!/usr/bin/env python3
"""A stand-in for the web services and download site at www.updates.example, for runs and tests.

The program reaches it through its HTTP proxy setting (Options > Settings > proxy 127.0.0.1:PORT),
so requests arrive with absolute URLs such as http://www.updates.example/ws/Feedback.asmx.
  POST .../ws/CheckForUpdates.asmx  GetVersionInfo           (SOAP 1.1, document/literal)
  POST .../ws/Feedback.asmx         SendFeedback, SendLog
  GET  any URL                      the file <data>/<URL path>, e.g. <data>/download/ws/manuals_5.dat
Data folder:
  version.txt  line 1 version id, line 2 version a.b.c.d, line 3 download URL, the rest the news HTML
               (no '|' in any of them: the program splits the answer on it)
  received/    the feedback and logs it receives, decoded (log zips as .zip)
Start: python3 stubs/webservices/webservices.py 8080 stubs/webservices/data
Port 0 takes a free port. The port is printed on the first line once the server listens.
"""
import base64
import itertools
import os
import sys
import time
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit
from xml.sax.saxutils import escape

NS = "http://www.updates.example/ws/"
SOAP_ENV = "http://schemas.xmlsoap.org/soap/envelope/"
counter = itertools.count(1)


def get_version_info(data, args):
    with open(os.path.join(data, "version.txt"), encoding="utf-8") as f:
        lines = f.read().splitlines()
    # The caller reads "id|version|x|html|x|url" and skips items 2 and 4.
    text = "|".join([lines[0], lines[1], "", "\n".join(lines[3:]), "", lines[2]])
    return base64.b64encode(text.encode("utf-8")).decode("ascii")


def received_file(data, kind):
    folder = os.path.join(data, "received")
    os.makedirs(folder, exist_ok=True)
    return os.path.join(folder, "%s-%s-%d" % (kind, time.strftime("%Y%m%d-%H%M%S"), next(counter)))


def decoded(text):
    return base64.b64decode(text).decode("utf-8", "replace")


def sender(args):
    return "app: %s\nvendor: %s\norder: %s\ne-mail: %s\n" % (
        args.get("appId", ""), args.get("vendorId", ""), args.get("orderInfo", ""), args.get("email", ""))


def send_feedback(data, args):
    with open(received_file(data, "feedback") + ".txt", "w", encoding="utf-8") as f:
        f.write(sender(args) + "--- message ---\n" + decoded(args.get("feedbackB64", "")) +
                "\n--- error ---\n" + decoded(args.get("errorB64", "")) + "\n")


def send_log(data, args):
    name = received_file(data, "log")
    with open(name + ".txt", "w", encoding="utf-8") as f:
        f.write(sender(args) + "log file: " + args.get("logFileName", "") +
                "\n--- message ---\n" + decoded(args.get("feedbackB64", "")) + "\n")
    if args.get("zippedLogB64"):
        with open(name + ".zip", "wb") as f:
            f.write(base64.b64decode(args["zippedLogB64"]))


# Operation name -> function(data folder, {parameter: text}) returning the result text or None.
OPERATIONS = {
    "GetVersionInfo": get_version_info,     # CheckForUpdates.asmx
    "SendFeedback": send_feedback,          # Feedback.asmx
    "SendLog": send_log,
    # WebModeler.asmx (GetHelloMessage, CreateWebModel1, GetGoodbyeMessage) goes here.
}


def envelope(body):
    return ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body>%s'
            '</soap:Body></soap:Envelope>' % (SOAP_ENV, body)).encode("utf-8")


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            call = ET.fromstring(body).find("{%s}Body" % SOAP_ENV)[0]
            op = call.tag.split("}")[-1]
            args = {child.tag.split("}")[-1]: child.text or "" for child in call}
            result = OPERATIONS[op](self.server.data, args)
            inner = "" if result is None else "<%sResult>%s</%sResult>" % (op, escape(result), op)
            self.reply(200, "text/xml; charset=utf-8",
                       envelope('<%sResponse xmlns="%s">%s</%sResponse>' % (op, NS, inner, op)))
        except Exception as ex:
            self.reply(500, "text/xml; charset=utf-8", envelope(
                "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>%s</faultstring></soap:Fault>"
                % escape("%s: %s" % (type(ex).__name__, ex))))

    def do_GET(self):
        path = os.path.join(self.server.data, unquote(urlsplit(self.path).path).lstrip("/"))
        if not os.path.isfile(path):
            self.reply(404, "text/plain", b"Not found")
            return
        with open(path, "rb") as f:
            self.reply(200, "application/octet-stream", f.read())

    def reply(self, status, content_type, content):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(content)))
        self.end_headers()
        self.wfile.write(content)


def main():
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    server.data = sys.argv[2]
    print(server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
