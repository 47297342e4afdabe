/*
 * Keeps one TCP connection at a time, guarded by a generation counter under the sync lock.
 * ConnectServer closes any current connection and starts a thread that connects with a timeout.
 * That thread then splits into a sender thread and a receiver loop, each holding the generation it
 * started with. Every event they queue passes a generation check, so threads of a closed or
 * replaced connection exit without reporting. The first side to fail closes the socket, which
 * breaks the other side's blocking call, and its late report is dropped.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using LuaFramework;

/// <summary>
/// The TCP side of NetworkManager. Each packet on the wire is a 4-byte big-endian length and then
/// the ByteBuffer's bytes. A connection runs two threads: one sends what NetworkManager queues in
/// toSendBuffers, one reads packets and queues them as event 110. Connect, failure and loss are
/// queued as 101, 103 and 102; Close ends the connection without queuing anything.
/// </summary>
public class SocketClient
{
    public enum netState
    {
        None,
        Connecting,
        Connected,
    }

    /// <summary>
    /// A length over 16 MiB, or negative from a header with the top bit set, is treated as a broken
    /// stream.
    /// </summary>
    const int MaxPacket = 16 * 1024 * 1024;
    const int ConnectTimeoutMs = 5000;

    volatile netState state = netState.None;
    TcpClient client;
    /// <summary>
    /// Raised by each close and whenever a connection ends; a thread whose captured value no longer
    /// matches must stop.
    /// </summary>
    volatile int generation = 0;
    readonly object sync = new object();

    public netState sockteClientState
    {
        get { return state; }
    }

    public void init()
    {
        Close();
    }

    public void ConnectServer()
    {
        TcpClient c;
        int gen;
        lock (sync)
        {
            CloseLocked();
            c = new TcpClient(AddressFamily.InterNetwork);
            c.NoDelay = true;
            client = c;
            // Read after CloseLocked raised the counter, so gen identifies this new client.
            gen = generation;
            state = netState.Connecting;
        }
        string host = AppConst.SocketAddress;
        int port = AppConst.SocketPort;
        // Host and port are read at call time, before the thread starts.
        Thread t = new Thread(() => Run(c, gen, host, port));
        t.IsBackground = true;
        t.Start();
    }

    public void Close()
    {
        lock (sync)
        {
            CloseLocked();
        }
    }

    void CloseLocked()
    {
        generation++;
        state = netState.None;
        if (client != null)
        {
            client.Close();
            client = null;
        }
    }

    /// <summary>
    /// Queues an event for this connection unless it was closed or replaced meanwhile.
    /// </summary>
    bool Report(int gen, int ev, string reason, netState next)
    {
        lock (sync)
        {
            if (gen != generation)
            {
                return false;
            }
            state = next;
            ByteBuffer buff = new ByteBuffer();
            if (reason != null)
            {
                buff.WriteString(reason);
            }
            NetworkManager.AddEvent(ev, buff);
            // Ending the connection raises generation inside the same lock, so the other loop's
            // failure report is ignored and only one 102 is queued.
            if (next == netState.None)
            {
                generation++;
                if (client != null)
                {
                    client.Close();
                    client = null;
                }
            }
            return true;
        }
    }

    void Run(TcpClient c, int gen, string host, int port)
    {
        NetworkStream stream;
        try
        {
            // A timeout goes through the same 103 report as any connect error, and that report
            // closes the client.
            if (!c.ConnectAsync(host, port).Wait(ConnectTimeoutMs))
            {
                throw new TimeoutException("connect timed out");
            }
            stream = c.GetStream();
        }
        catch (Exception e)
        {
            Report(gen, 103, Message(e), netState.None);
            return;
        }
        // If Close or another ConnectServer ran during the connect, no 101 is queued and neither
        // loop starts.
        if (!Report(gen, 101, null, netState.Connected))
        {
            return;
        }
        Thread sender = new Thread(() => SendLoop(stream, gen));
        sender.IsBackground = true;
        sender.Start();
        ReceiveLoop(stream, gen);
    }

    void SendLoop(NetworkStream stream, int gen)
    {
        try
        {
            // Polls the shared queue every 5 ms while idle and stops silently once the generation
            // changes.
            while (gen == generation)
            {
                ByteBuffer buff = null;
                lock (NetworkManager.toSendBuffers)
                {
                    if (NetworkManager.toSendBuffers.Count > 0)
                    {
                        buff = NetworkManager.toSendBuffers.Dequeue();
                    }
                }
                if (buff == null)
                {
                    Thread.Sleep(5);
                    continue;
                }
                byte[] body = buff.ToBytes();
                buff.Close();
                byte[] packet = new byte[4 + body.Length];
                WriteLength(packet, body.Length);
                Buffer.BlockCopy(body, 0, packet, 4, body.Length);
                stream.Write(packet, 0, packet.Length);
            }
        }
        catch (Exception e)
        {
            Report(gen, 102, Message(e), netState.None);
        }
    }

    void ReceiveLoop(NetworkStream stream, int gen)
    {
        try
        {
            byte[] head = new byte[4];
            while (true)
            {
                if (!ReadFull(stream, head))
                {
                    throw new EndOfStreamException("closed by the server");
                }
                // Big-endian: header bytes 00 00 01 02 give a 258-byte body.
                int n = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                if (n < 0 || n > MaxPacket)
                {
                    throw new InvalidDataException("bad packet length " + n);
                }
                byte[] body = new byte[n];
                if (!ReadFull(stream, body))
                {
                    throw new EndOfStreamException("closed by the server inside a packet");
                }
                // The check and AddEvent share the lock, so no packet is queued once Close has
                // returned.
                lock (sync)
                {
                    if (gen != generation)
                    {
                        return;
                    }
                    NetworkManager.AddEvent(110, new ByteBuffer(body));
                }
            }
        }
        catch (Exception e)
        {
            Report(gen, 102, Message(e), netState.None);
        }
    }

    static bool ReadFull(NetworkStream stream, byte[] buf)
    {
        int got = 0;
        while (got < buf.Length)
        {
            int n = stream.Read(buf, got, buf.Length - got);
            // Read returns 0 when the peer closes, so a cut-off header or body counts as end of
            // stream.
            if (n <= 0)
            {
                return false;
            }
            got += n;
        }
        return true;
    }

    static void WriteLength(byte[] packet, int n)
    {
        // The inverse of the header decode: n = 258 writes 00 00 01 02.
        packet[0] = (byte)(n >> 24);
        packet[1] = (byte)(n >> 16);
        packet[2] = (byte)(n >> 8);
        packet[3] = (byte)n;
    }

    static string Message(Exception e)
    {
        // The innermost message is used, so errors wrapped by ConnectAsync report the socket's own
        // text.
        while (e.InnerException != null)
        {
            e = e.InnerException;
        }
        return e.Message;
    }
}
