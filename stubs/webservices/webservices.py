#!/usr/bin/env python3
"""A stand-in for the web services and download site at www.updates.example, for runs and tests.

The program reaches it through its HTTP proxy setting (Options > Settings > proxy 127.0.0.1:PORT),
so requests arrive with absolute URLs such as http://www.updates.example/ws/Feedback.asmx.
  POST .../ws/CheckForUpdates.asmx  GetVersionInfo           (SOAP 1.1, document/literal)
  POST .../ws/Feedback.asmx         SendFeedback, SendLog
  POST .../ws/WebModeler.asmx       GetHelloMessage, CreateWebModel1, GetGoodbyeMessage: opens the data
                                    package with its key (the scheme of src/tools/CryptoTools.cs) and
                                    returns a zipped HTML model of its objects, encrypted with that key
  GET  any URL                      the file <data>/<URL path>, e.g. <data>/download/ws/manuals_5.dat
Data folder:
  version.txt  line 1 version id, line 2 version a.b.c.d, line 3 download URL, the rest the news HTML
               (no '|' in any of them: the program splits the answer on it)
  received/    the feedback and logs it receives, decoded (log zips as .zip)
Start: python3 stubs/webservices/webservices.py 8080 stubs/webservices/data
Port 0 takes a free port. The port is printed on the first line once the server listens.
"""
import base64
import hashlib
import hmac
import html
import io
import itertools
import os
import sys
import time
import zipfile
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


# The web model. Data and model files are nonce(16) + data XOR keystream + tag(32), see CryptoTools.cs.
OBJ_TYPES = ["TableData", "Table", "Form", "Report", "Dataport", "Codeunit", "XMLport", "MenuSuite", "Page"]


def hmac256(key, data):
    return hmac.new(key, data, hashlib.sha256).digest()


def xor_keystream(key, nonce, data):
    enc_key = hmac256(key, b"\x01")
    stream = b"".join(hmac256(enc_key, nonce + i.to_bytes(4, "big")) for i in range((len(data) + 31) // 32))
    return (int.from_bytes(data, "big") ^ int.from_bytes(stream[:len(data)], "big")).to_bytes(len(data), "big")


def open_data(key, sealed):
    nonce, data, tag = sealed[:16], sealed[16:-32], sealed[-32:]
    if not hmac.compare_digest(tag, hmac256(hmac256(key, b"\x02"), nonce + data)):
        raise ValueError("the data does not match its key")
    return xor_keystream(key, nonce, data)


def seal(key, data):
    nonce = os.urandom(16)
    data = xor_keystream(key, nonce, data)
    return nonce + data + hmac256(hmac256(key, b"\x02"), nonce + data)


def object_texts(text):
    """Splits an export file into {(type name, id): text}; each object starts with 'OBJECT Type ID Name'."""
    texts = {}
    for part in ("\n" + text.lstrip("\ufeff")).split("\nOBJECT ")[1:]:
        words = part.split("\n", 1)[0].strip().lstrip("[").split(" ", 2)
        texts[(words[0], int(words[1]))] = "OBJECT " + part
    return texts


def create_web_model(data, args):
    key = base64.b64decode(args["cryptoKey"])
    with zipfile.ZipFile(io.BytesIO(open_data(key, base64.b64decode(args["inputData"])))) as package:
        root = ET.fromstring(package.read("Objects.xml"))
        texts = {}
        for name in package.namelist():
            if name.endswith(".txt"):
                texts.update(object_texts(package.read(name).decode("utf-8")))
    out = io.BytesIO()
    with zipfile.ZipFile(out, "w", zipfile.ZIP_DEFLATED) as model:
        rows = []
        for type_no, type_name in enumerate(OBJ_TYPES):
            objs = sorted((int(o.get("id")), o.get("company"), o.get("name")) for o in root if o.get("type") == str(type_no))
            if objs:
                rows.append("<h2>%ss</h2><ul>" % type_name)
            for obj_id, company, name in objs:
                label = html.escape("%d %s%s" % (obj_id, name, " (%s)" % company if company else ""))
                if (type_name, obj_id) in texts:
                    page = "%s_%d.html" % (type_name, obj_id)
                    model.writestr(page, "<html><body><h1>%s %s</h1><pre>%s</pre></body></html>" % (
                        type_name, label, html.escape(texts[(type_name, obj_id)])))
                    label = '<a href="%s">%s</a>' % (page, label)
                rows.append("<li>%s</li>" % label)
            if objs:
                rows.append("</ul>")
        title = html.escape("%s %s" % (root.get("database"), root.get("company")))
        model.writestr("index.html", "<html><head><title>%s</title></head><body><h1>%s</h1>%s</body></html>" % (
            title, title, "\n".join(rows)))
    return base64.b64encode(seal(key, out.getvalue())).decode("ascii")


# Operation name -> function(data folder, {parameter: text}) returning the result text or None.
OPERATIONS = {
    "GetVersionInfo": get_version_info,     # CheckForUpdates.asmx
    "SendFeedback": send_feedback,          # Feedback.asmx
    "SendLog": send_log,
    "GetHelloMessage": lambda data, args: "Hello (%s)" % args.get("lang", ""),    # WebModeler.asmx
    "CreateWebModel1": create_web_model,
    "GetGoodbyeMessage": lambda data, args: "Goodbye (%s)" % args.get("lang", ""),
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
