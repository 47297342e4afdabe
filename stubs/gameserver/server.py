# Stand-in for the game server: answers each client packet with a 110 reply naming a Lua function and echoing the id and payload.
# Usage: python3 server.py [port] (default 18090, binds 127.0.0.1 only). Wire format, as SocketClient/ByteBuffer:
# packet = 4-byte big-endian length + body; client body = name (2-byte length + UTF-8), 2-byte id, payload (4-byte length + bytes);
# reply body = "Network.OnReply" as a name, unlock id = id, received id = id, then the client's payload as it came.
import socketserver
import struct
import sys

REPLY = "Network.OnReply"


def read_full(f, n):
    data = f.read(n)
    return data if data is not None and len(data) == n else None


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        print("connect %s:%d" % self.client_address, flush=True)
        while True:
            head = read_full(self.rfile, 4)
            if head is None:
                break
            (size,) = struct.unpack(">i", head)
            body = read_full(self.rfile, size) if 0 <= size <= 16 * 1024 * 1024 else None
            if body is None or len(body) < 4:
                break
            (name_len,) = struct.unpack(">H", body[:2])
            name = body[2:2 + name_len].decode("utf-8", "replace")
            (msg_id,) = struct.unpack(">H", body[2 + name_len:4 + name_len])
            payload = body[4 + name_len:]
            print("recv %s id=%d payload=%d bytes" % (name, msg_id, len(payload)), flush=True)
            reply = REPLY.encode("utf-8")
            out = struct.pack(">H", len(reply)) + reply + struct.pack(">HH", msg_id, msg_id) + payload
            self.wfile.write(struct.pack(">i", len(out)) + out)
            self.wfile.flush()
        print("disconnect %s:%d" % self.client_address, flush=True)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18090
    with Server(("127.0.0.1", port), Handler) as server:
        print("game server stand-in on 127.0.0.1:%d" % port, flush=True)
        try:
            server.serve_forever()
        except KeyboardInterrupt:
            pass
