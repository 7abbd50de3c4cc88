#!/usr/bin/env python3
"""Stand-in for the HTTPS content server (/ssv3/...) that InspectorPane and the Dorvinia upload
talk to. The real server cannot be had here; this one keeps its data in memory, seeded from
seed.json beside it, and answers only the requests the libraries send.

    python3 stubs/content_server.py --port 8443 --user demo --password demo

On first start it makes a self-signed certificate for localhost (cert.pem and key.pem, beside
this file, kept out of git); on every start it makes it the one certificate of Mono's user trust
store with `cert-sync --user`.
"""
import argparse, email.parser, email.policy, http.server, json, os, ssl, subprocess, sys, time
from urllib.parse import parse_qs, urlsplit
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))


class Store:
    def __init__(self, seed):
        self.categories = dict(seed["categories"])
        self.contacts = {c[0]: [c[1], c[2]] for c in seed["contacts"]}
        self.lists = {l[0]: [l[1], l[2]] for l in seed["lists"]}
        self.templates = {t[0]: [t[1], t[2], t[3]] for t in seed["templates"]}
        self.actions = {a[0]: [a[1], a[2]] for a in seed["actions"]}
        self.images = dict(seed["images"])

    @staticmethod
    def next_id(table):
        return max(table, default=0) + 1

    def contact_rows(self, ids):
        # The category number is the optional third value; the pane adds 15 for the image.
        return [(i, self.contacts[i][0]) + ((self.contacts[i][1],) if self.contacts[i][1] else ())
                for i in ids]

    def getdata(self, f):
        """Answers ws_getdata.asp: a list of (id, name[, third]) rows for the list_type."""
        kind = f["list_type"]
        if kind == "mailinglists":
            return [(i, name, len(members)) for i, (name, members) in self.lists.items()]
        if kind == "recentlyadded":
            return self.contact_rows(sorted(self.contacts, reverse=True)[:5])
        if kind == "allcontacts":
            return self.contact_rows(sorted(self.contacts))
        if kind == "catcontacts":
            cat = int(f["cat_id"])
            return self.contact_rows(i for i in sorted(self.contacts) if self.contacts[i][1] == cat)
        if kind == "activecategories":
            used = {c for _, c in self.contacts.values()}
            return [(i, name) for i, name in self.categories.items() if i in used]
        if kind in ("templates", "paragraphs"):
            wanted = 1 if kind == "templates" else 2
            return [(i, name) for i, (t, name, _) in self.templates.items() if t == wanted]
        if kind in ("links", "attachments"):
            return [(i, name) for i, (k, name) in self.actions.items() if k + "s" == kind]
        if kind == "images":
            return list(self.images.items())
        if kind == "delete_contact":
            cid = int(f["c_id"])
            del self.contacts[cid]
            for _, members in self.lists.values():
                if cid in members:
                    members.remove(cid)
            return []
        deletes = {"delete_template": (self.templates, "t_id"), "delete_action": (self.actions, "a_id"),
                   "delete_image": (self.images, "i_id"), "delete_list": (self.lists, "l_id")}
        if kind in deletes:
            table, key = deletes[kind]
            del table[int(f[key])]
            return []
        if kind == "update_action_name":
            self.actions[int(f["a_id"])][1] = f["a_name"]
        elif kind == "update_image_name":
            self.images[int(f["i_id"])] = f["i_name"]
        elif kind == "update_list_name":
            self.lists[int(f["l_id"])][0] = f["l_name"]
        else:
            raise KeyError(kind)
        return []

    def save_template(self, f):
        """Answers pop_save_template.asp: renames a template, or stores a new one."""
        if f.get("changename") == "1":
            self.templates[int(f["tid"])][1] = f["template_name"]
            return ""
        tid = self.next_id(self.templates)
        self.templates[tid] = [int(f["template_type"]), f["template_name"], f["template"]]
        return str(tid) if f.get("return_tid") else ""

    def upload(self, content_type, body):
        """Answers upload.asp: each file of the multipart body becomes a new attachment."""
        message = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(
            b"Content-Type: " + content_type.encode() + b"\r\n\r\n" + body)
        names = [os.path.basename(part.get_filename()) for part in message.iter_parts() if part.get_filename()]
        if not names:
            raise KeyError("file")
        for name in names:
            self.actions[self.next_id(self.actions)] = ["attachment", name]
        return ""


def to_xml(rows):
    # The root element comes first, with no declaration: the pane reads doc.ChildNodes.Item(0).
    fields = ("id", "name", "value")
    return "<data>" + "".join(
        "<row>" + "".join("<%s>%s</%s>" % (fields[n], escape(str(v)), fields[n]) for n, v in enumerate(row)) + "</row>"
        for row in rows) + "</data>"


class Handler(http.server.BaseHTTPRequestHandler):
    def do_POST(self):
        url = urlsplit(self.path)
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        upload = url.path == "/ssv3/_ol/upload.asp"
        # An upload carries the credentials in the query string, the other pages in the form.
        form = {} if upload else {k: v[0] for k, v in parse_qs(body.decode(), keep_blank_values=True).items()}
        given = {k: v[0] for k, v in parse_qs(url.query).items()} if upload else form
        if (given.get("username"), given.get("password")) != (self.server.user, self.server.password):
            return self.reply(403, "wrong username or password")
        store = self.server.store
        try:
            if url.path == "/ssv3/_ol/ws_getdata.asp":
                text = to_xml(store.getdata(form))
            elif url.path == "/ssv3/_gui/pop_save_template.asp":
                text = store.save_template(form)
            elif upload:
                text = store.upload(self.headers.get("Content-Type", ""), body)
            else:
                return self.reply(404, "no such page")
        except (KeyError, ValueError) as err:
            return self.reply(400, "bad request: %s" % err)
        self.reply(200, text)

    def reply(self, status, text):
        data = text.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def certificate():
    cert, key = os.path.join(HERE, "cert.pem"), os.path.join(HERE, "key.pem")
    if not os.path.exists(cert):
        # Mono files a trusted certificate under its subject, so each one gets a subject of its own.
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "3650",
                        "-subj", "/CN=localhost/O=stand-in %d" % time.time(),
                        "-addext", "subjectAltName=DNS:localhost,IP:127.0.0.1",
                        "-keyout", key, "-out", cert], check=True, capture_output=True)
    # cert-sync --user leaves just this certificate in Mono's user store; it runs on every start
    # since another checkout's stand-in may have put its own there.
    subprocess.run(["cert-sync", "--user", cert], check=True, capture_output=True)
    return cert, key


def main():
    args = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    args.add_argument("--port", type=int, default=8443)
    args.add_argument("--user", required=True)
    args.add_argument("--password", required=True)
    opts = args.parse_args()
    server = http.server.ThreadingHTTPServer(("127.0.0.1", opts.port), Handler)
    with open(os.path.join(HERE, "seed.json")) as seed:
        server.store = Store(json.load(seed))
    server.user, server.password = opts.user, opts.password
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(*certificate())
    server.socket = context.wrap_socket(server.socket, server_side=True)
    print("listening on https://localhost:%d" % opts.port, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    sys.exit(main())
