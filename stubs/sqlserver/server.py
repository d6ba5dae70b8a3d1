#!/usr/bin/env python3
"""A stand-in for SQL Server, for runs and tests of the program's MS SQL provider.

It speaks enough TDS 7.4 for the client of Mono 6.8 (System.Data.SqlClient): pre-login (no encryption), SQL login,
SQL batches and sp_executesql RPC calls. Statements run on SQLite as the provider writes them; only
`exec sp_databases` is answered here. Connect with server "127.0.0.1,PORT" and no "Network Library".

Usage:
  server.py --data DIR [--init DBNAME SEED.sql] [--port PORT --user USER --password PASS]
  --init creates DIR/DBNAME.db with the tables below and runs the SQLite statements of SEED.sql on it
  ("-" for no seed). --port starts the server on 127.0.0.1 (0 = a free port); it prints "PORT <n>" when ready.

Storage: one SQLite file per database, DIR/<database name>.db, with the tables Object and Company of SCHEMA.
Date and Time are stored as text 'YYYY-MM-DD HH:MM:SS.fff' (Time on the day 1754-01-01), BLOB Reference as a BLOB.
Seed file example:
  insert into Company values ('CRONUS');
  insert into Object values (5, '', 50000, 'My Codeunit', 1, 1, X'0102', 2, 0,
                             '2024-03-01 00:00:00.000', '1754-01-01 10:30:00.000', 'MY1.00');
"""
import argparse, datetime, os, socketserver, sqlite3, struct, sys

SCHEMA = """
create table if not exists Object ([Type] int not null, [Company Name] varchar(30) collate nocase not null,
  [ID] int not null, [Name] varchar(30) collate nocase not null, [Modified] tinyint not null,
  [Compiled] tinyint not null, [BLOB Reference] image, [BLOB Size] int not null, [DBM Table No_] int not null,
  [Date] datetime not null, [Time] datetime not null, [Version List] varchar(80) not null,
  primary key ([Type], [Company Name], [ID]));
create table if not exists Company ([Name] varchar(30) collate nocase not null primary key);
"""
COLLATION = bytes.fromhex('0904d00034')  # Latin1_General, case-insensitive, code page 1252
BASE = datetime.datetime(1900, 1, 1)
ARGS = None


def bvc(s):
    return bytes([len(s)]) + s.encode('utf-16-le')


def usvc(s):
    return struct.pack('<H', len(s)) + s.encode('utf-16-le')


def envchange(kind, new, old):
    body = bytes([kind]) + new + old
    return b'\xe3' + struct.pack('<H', len(body)) + body


def done(tok, status, cmd, count):
    return struct.pack('<BHHQ', tok, status, cmd, count)


def error(num, cls, msg):
    body = struct.pack('<iBB', num, 1, cls) + usvc(msg) + bvc('stand-in') + bvc('') + struct.pack('<i', 1)
    return b'\xaa' + struct.pack('<H', len(body)) + body


def dt_from_tds(b):
    days, ticks = struct.unpack('<iI', b)
    d = BASE + datetime.timedelta(days=days, milliseconds=round(ticks * 10 / 3))
    return d.isoformat(' ', 'milliseconds')


def dt_to_tds(s):
    delta = datetime.datetime.fromisoformat(s) - BASE
    return struct.pack('<iI', delta.days, round((delta.seconds * 1000 + delta.microseconds // 1000) * 3 / 10))


def kind_of(decl):
    d = (decl or '').lower()
    for k, words in (('tinyint', ('tinyint',)), ('int', ('int',)), ('datetime', ('date', 'time')),
                     ('image', ('image', 'blob', 'binary'))):
        if any(w in d for w in words):
            return k
    return 'varchar'


TYPEINFO = {'int': b'\x26\x04', 'tinyint': b'\x26\x01', 'datetime': b'\x6f\x08',
            'varchar': b'\xa7\x40\x1f' + COLLATION, 'nvarchar': b'\xe7\x40\x1f' + COLLATION,
            'image': b'\x22\xff\xff\xff\x7f\x01' + usvc('Object')}


def value(kind, v):
    if v is None:
        return b'\xff\xff' if kind in ('varchar', 'nvarchar') else b'\x00'
    if kind in ('int', 'tinyint'):
        n = 4 if kind == 'int' else 1
        return bytes([n]) + int(v).to_bytes(n, 'little', signed=n > 1)
    if kind == 'datetime':
        return b'\x08' + dt_to_tds(v)
    if kind == 'image':  # text pointer, timestamp, length, data
        return b'\x10' + bytes(24) + struct.pack('<I', len(v)) + bytes(v)
    b = str(v).encode('cp1252', 'replace') if kind == 'varchar' else str(v).encode('utf-16-le')
    return struct.pack('<H', len(b)) + b


def result_set(cols, rows, tok):
    out = b'\x81' + struct.pack('<H', len(cols))
    for name, kind in cols:
        out += struct.pack('<IH', 0, 1) + TYPEINFO[kind] + bvc(name)
    for row in rows:
        out += b'\xd1' + b''.join(value(k, v) for (_, k), v in zip(cols, row))
    return out + done(tok, 0x10, 0xc1, len(rows))


class Reader:
    def __init__(self, b):
        self.b, self.p = b, 0

    def take(self, n):
        self.p += n
        return self.b[self.p - n:self.p]

    def u(self, fmt):
        return struct.unpack('<' + fmt, self.take(struct.calcsize('<' + fmt)))[0]

    def skip_headers(self):
        self.take(self.u('I') - 4)

    def plp(self):
        if self.u('Q') == 0xffffffffffffffff:
            return None
        out = b''
        n = self.u('I')
        while n:
            out += self.take(n)
            n = self.u('I')
        return out

    def param(self):
        name = self.take(self.u('B') * 2).decode('utf-16-le')
        self.u('B')  # status flags
        t = self.u('B')
        if t in (0x26, 0x6f):  # INTN, DATETIMN
            self.u('B')
            data = self.take(self.u('B'))
            v = None if not data else dt_from_tds(data) if t == 0x6f else int.from_bytes(data, 'little', signed=len(data) > 1)
        elif t in (0xa7, 0xe7):  # BIGVARCHR, NVARCHAR
            maxlen = self.u('H')
            self.take(5)
            if maxlen == 0xffff:
                data = self.plp()
            else:
                n = self.u('H')
                data = None if n == 0xffff else self.take(n)
            v = None if data is None else data.decode('cp1252' if t == 0xa7 else 'utf-16-le')
        elif t == 0x22:  # IMAGE
            self.u('I')
            n = self.u('I')
            v = None if n == 0xffffffff else self.take(n)
        else:
            raise ValueError('parameter type 0x%02x not supported' % t)
        return name.lstrip('@'), v


class Handler(socketserver.BaseRequestHandler):
    def handle(self):
        self.db, self.kinds = None, {}
        handlers = {0x12: self.prelogin, 0x10: self.login, 0x01: self.batch, 0x03: self.rpc,
                    0x06: lambda data: done(0xfd, 0x20, 0, 0)}
        while True:
            kind, data = self.receive()
            if kind not in handlers:
                break
            self.send(handlers[kind](data))
        if self.db:
            self.db.close()

    def receive(self):
        kind, data, status = None, b'', 0
        while not status & 1:
            head = self.exact(8)
            if head is None:
                return None, None
            kind, status, length = struct.unpack('>BBH', head[:4])
            data += self.exact(length - 8) or b''
        return kind, data

    def exact(self, n):
        buf = b''
        while len(buf) < n:
            chunk = self.request.recv(n - len(buf))
            if not chunk:
                return None
            buf += chunk
        return buf

    def send(self, out):
        chunks = [out[i:i + 4088] for i in range(0, len(out), 4088)] or [b'']
        for i, chunk in enumerate(chunks):
            last = 1 if i == len(chunks) - 1 else 0
            self.request.sendall(struct.pack('>BBHHBB', 4, last, len(chunk) + 8, 0, (i + 1) % 256, 0) + chunk)

    def prelogin(self, data):
        opts = [(0, bytes([11, 0, 0, 0, 0, 0])), (1, b'\x02'), (2, b'\x00'), (4, b'\x00')]  # version, no encryption
        head, body = b'', b''
        for t, v in opts:
            head += struct.pack('>BHH', t, len(opts) * 5 + 1 + len(body), len(v))
            body += v
        return head + b'\xff' + body

    def login(self, data):
        def field(off):
            o, n = struct.unpack_from('<HH', data, off)
            return data[o:o + 2 * n]
        user = field(40).decode('utf-16-le')
        password = bytes(((b ^ 0xa5) >> 4 | (b ^ 0xa5) << 4) & 0xff for b in field(44)).decode('utf-16-le')
        name = field(68).decode('utf-16-le')
        if user != ARGS.user or password != ARGS.password:
            return error(18456, 14, "Login failed for user '%s'." % user) + done(0xfd, 2, 0, 0)
        if name:
            path = os.path.join(ARGS.data, name + '.db')
            if not os.path.isfile(path):
                return error(4060, 11, 'Cannot open database "%s" requested by the login. The login failed.' % name) \
                    + done(0xfd, 2, 0, 0)
            self.db = sqlite3.connect(path, isolation_level=None, timeout=10, check_same_thread=False)
            for (table,) in self.db.execute("select name from sqlite_master where type='table'").fetchall():
                for col in self.db.execute('pragma table_info([%s])' % table):
                    self.kinds[col[1].lower()] = kind_of(col[2])
        ack = b'\x01' + bytes([0x74, 0, 0, 4]) + bvc('stand-in') + bytes([11, 0, 0, 0])
        return envchange(1, bvc(name or 'master'), bvc('master')) + envchange(7, b'\x05' + COLLATION, b'\x00') \
            + b'\xad' + struct.pack('<H', len(ack)) + ack + envchange(4, bvc('8000'), bvc('4096')) + done(0xfd, 0, 0, 0)

    def batch(self, data):
        r = Reader(data)
        r.skip_headers()
        return self.run(data[r.p:].decode('utf-16-le'), {}, 0xfd)

    def rpc(self, data):
        r = Reader(data)
        r.skip_headers()
        n = r.u('H')
        proc = r.u('H') if n == 0xffff else r.take(n * 2).decode('utf-16-le')
        r.u('H')  # option flags
        try:
            params = []
            while r.p < len(data):
                params.append(r.param())
        except ValueError as e:
            return error(50000, 16, str(e)) + done(0xfe, 2, 0, 0)
        if proc != 10:
            return error(2812, 16, "Could not find stored procedure '%s'." % proc) + done(0xfe, 2, 0, 0)
        return self.run(params[0][1], dict(params[2:]), 0xfe)

    def run(self, sql, args, tok):
        try:
            if sql.split() == ['exec', 'sp_databases']:
                names = sorted(f[:-3] for f in os.listdir(ARGS.data) if f.endswith('.db'))
                rows = [(n, os.path.getsize(os.path.join(ARGS.data, n + '.db')) // 1024, None) for n in names]
                return result_set([('DATABASE_NAME', 'nvarchar'), ('DATABASE_SIZE', 'int'), ('REMARKS', 'varchar')],
                                  rows, tok)
            if self.db is None:
                raise sqlite3.OperationalError('no database selected')
            cur = self.db.execute(sql, args)
            if cur.description is None:
                return done(tok, 0x10, 0, cur.rowcount)
            cols = [(d[0], self.kinds.get(d[0].lower(), 'varchar')) for d in cur.description]
            return result_set(cols, cur.fetchall(), tok)
        except (sqlite3.Error, ValueError) as e:
            return error(50000, 16, str(e)) + done(tok, 2, 0, 0)


def init_db(name, seed):
    db = sqlite3.connect(os.path.join(ARGS.data, name + '.db'))
    db.executescript(SCHEMA)
    if seed != '-':
        with open(seed, encoding='utf-8') as f:
            db.executescript(f.read())
    db.commit()
    db.close()


def main():
    global ARGS
    p = argparse.ArgumentParser(description='A stand-in for SQL Server, for runs and tests.')
    p.add_argument('--data', required=True)
    p.add_argument('--init', nargs=2, metavar=('DBNAME', 'SEED'))
    p.add_argument('--port', type=int)
    p.add_argument('--user', default='sa')
    p.add_argument('--password', default='')
    ARGS = p.parse_args()
    os.makedirs(ARGS.data, exist_ok=True)
    if ARGS.init:
        init_db(*ARGS.init)
    if ARGS.port is not None:
        socketserver.ThreadingTCPServer.allow_reuse_address = True
        socketserver.ThreadingTCPServer.daemon_threads = True
        with socketserver.ThreadingTCPServer(('127.0.0.1', ARGS.port), Handler) as server:
            print('PORT %d' % server.server_address[1], flush=True)
            server.serve_forever()


if __name__ == '__main__':
    main()
