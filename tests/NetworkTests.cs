/*
 * Tests NetworkManager's outgoing queue, message ids, resend cache and incoming event handling,
 * and the ByteBuffer wire format. NewNetwork clears the manager's static queues and switches.
 * Through reflection it also sets the private id counter and clears both callback dictionaries, so
 * each test knows the next id. TakeSent drains toSendBuffers and reads only each packet's leading
 * name and id. One test starts LuaManager under an inactive ProjectManager and runs a local Python
 * server on a free port. It then follows connect, echo, push and disconnect through Lua globals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    // A fresh world with a NetworkManager whose static queues, ids and switches are cleared.
    static NetworkManager NewNetwork(GameObject host, ushort lastId = 0)
    {
        NetworkManager net = host.AddComponent<NetworkManager>();
        // These queues, the id counter and both callback dictionaries are static, so without
        // clearing them a test would see packets and ids from an earlier test.
        NetworkManager.sEvents.Clear();
        NetworkManager.toSendBuffers.Clear();
        NetworkManager.cacheSendBuffers.Clear();
        // Caching and event pausing start off, and tests that need caching turn it on themselves.
        net.OpenCacheSendBuffer(false);
        net.PauseEvent(false);
        // The next id handed out is lastId + 1, so lastId 65534 makes the first send 65535.
        typeof(NetworkManager).GetField("eMsgId", TestBoot.Any).SetValue(null, lastId);
        ((System.Collections.IDictionary)typeof(NetworkManager).GetField("m_FuncDict", TestBoot.Any).GetValue(null)).Clear();
        ((System.Collections.IDictionary)typeof(NetworkManager).GetField("m_LuaFuncDict", TestBoot.Any).GetValue(null)).Clear();
        return net;
    }

    // LuaManager started as ProjectManager holds it (debug mode: Lua from Assets/LuaFramework/Lua).
    static LuaState StartLua(GameObject host)
    {
        AppConst_My.SetMyAppConst();
        AppConst.DebugMode = true;
        GameObject pmObject = new GameObject("ProjectManager");
        // Created inactive so ProjectManager's own startup does not run. Its private instance and
        // m_LuaManager are then set by reflection so lookups through ProjectManager reach this
        // LuaManager.
        pmObject.SetActive(false);
        ProjectManager pm = pmObject.AddComponent<ProjectManager>();
        typeof(ProjectManager).GetField("_instance", TestBoot.Any).SetValue(null, pm);
        LuaManager luaManager = host.AddComponent<LuaManager>();
        typeof(ProjectManager).GetProperty("m_LuaManager").SetValue(pm, luaManager);
        luaManager.LaunchInitialize();
        // The private LuaState is returned so the test can run Lua and read its globals directly.
        return (LuaState)typeof(LuaManager).GetField("lua", TestBoot.Any).GetValue(luaManager);
    }

    static Process StartServer(int port)
    {
        string script = Path.Combine(Path.GetDirectoryName(EngineHost.AssetsPath), "stubs", "gameserver", "server.py");
        // The server script sits under stubs/gameserver beside the assets folder and is given the
        // port as its argument.
        ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + script + "\" " + port);
        psi.RedirectStandardOutput = true;
        psi.UseShellExecute = false;
        Process p = Process.Start(psi);
        // The first output line shows the server is up. The rest of stdout is drained in the
        // background so a full pipe cannot block the server.
        Assert.StartsWith("game server stand-in on", p.StandardOutput.ReadLine());
        p.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
        return p;
    }

    static int FreePort()
    {
        // Port 0 lets the operating system choose a free loopback port. The listener is stopped at
        // once so the server can bind that port.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // Takes the queued packets and reads their (name, id) heads.
    static List<(string, ushort)> TakeSent()
    {
        List<(string, ushort)> sent = new List<(string, ushort)>();
        while (NetworkManager.toSendBuffers.Count > 0)
        {
            // Each packet is re-read from its bytes, first the name string and then the id short.
            // The body is left unread.
            ByteBuffer b = new ByteBuffer(NetworkManager.toSendBuffers.Dequeue().ToBytes());
            sent.Add((b.ReadString(), b.ReadShort()));
        }
        return sent;
    }

    static ushort[] CachedIds()
    {
        return NetworkManager.cacheSendBuffers.Select(s => s.msgId).ToArray();
    }

    [Fact]
    public void SendConnectAndSendMessageData_ReplyReachesLuaCallbackAndNamedFunction()
    {
        EngineHost.Reset();
        bool debugMode = AppConst.DebugMode;
        int socketPort = AppConst.SocketPort;
        GameObject host = new GameObject("Main");
        LuaState lua = StartLua(host);
        NetworkManager net = NewNetwork(host);
        int port = FreePort();
        AppConst.SocketPort = port;
        Process server = StartServer(port);
        try
        {
            net.SendConnect();
            // RunUntil runs frames for up to 10 seconds until the Lua global Network.connected is
            // true.
            Assert.True(EngineHost.RunUntil(() => Equals(lua["Network.connected"], true), 10));
            Assert.False(net.IsNoConnect());

            lua.DoString("function NetTestCallback(buffer) NetTestReply = buffer end");
            // The callback is stored under this send's id. The echoed body reaches it as a
            // ByteBuffer, and lastRecvId is 1, the first id after the counter reset.
            net.SendMessageData("Test.Echo", new byte[] { 1, 2, 3 }, lua.GetFunction("NetTestCallback"));
            Assert.True(EngineHost.RunUntil(() => lua["NetTestReply"] != null, 10));
            Assert.Equal(new byte[] { 1, 2, 3 }, ((ByteBuffer)lua["NetTestReply"]).ReadBytes());
            Assert.Equal(1, Convert.ToInt32(lua["Network.lastRecvId"]));

            // No id: no callback, the reply goes to the function the server names.
            net.SendMessageData_NoID("Test.Push", new byte[] { 9 });
            Assert.True(EngineHost.RunUntil(() => lua["Network.lastReply"] != null, 10));
            Assert.Equal(new byte[] { 9 }, ((ByteBuffer)lua["Network.lastReply"]).ReadBytes());

            // Killing the server must surface as Network.connected false and IsNoConnect true.
            server.Kill();
            Assert.True(EngineHost.RunUntil(() => Equals(lua["Network.connected"], false), 10));
            Assert.True(net.IsNoConnect());
        }
        finally
        {
            // Kill here also covers a test that fails before the earlier kill. WaitForExit lets
            // the process end before the port and settings are restored.
            server.Kill();
            server.WaitForExit();
            net.CloseConnect();
            AppConst.SocketPort = socketPort;
            AppConst.DebugMode = debugMode;
        }
    }

    [Fact]
    public void MessageId_WrapsFrom65535To1()
    {
        EngineHost.Reset();
        NetworkManager net = NewNetwork(new GameObject("Main"), 65534);
        // Starting from 65534, A.One gets 65535 and the lock send wraps to 1, not 0. A.Three gets
        // 2, and the no-id send carries 0 without using a number.
        net.SendMessageData("A.One", null, null);
        net.SendMessageDataLock("A.Two", null, null);
        net.SendMessageData("A.Three", new byte[] { 5 }, null);
        net.SendMessageData_NoID("A.Four", null);

        Assert.Equal(new[] { ("A.One", (ushort)65535), ("A.Two", (ushort)1), ("A.Three", (ushort)2), ("A.Four", (ushort)0) }, TakeSent());
    }

    [Fact]
    public void MessageId_ReusedWithoutCallback_LeavesTheOldCallbackUncalled()
    {
        EngineHost.Reset();
        NetworkManager net = NewNetwork(new GameObject("Main"), 65534);
        LuaState lua = new LuaState();
        lua.Start();
        lua.DoString("function OldCallback(buffer) OldCalled = true end");
        // OldCallback is stored under id 65535. With the counter reset, A.New takes 65535 again
        // with no callback, and a reply to 65535 must not reach OldCallback.
        net.SendMessageData("A.Old", null, lua.GetFunction("OldCallback"));
        // The IDs come round to 65535 again, now for a send without a callback.
        typeof(NetworkManager).GetField("eMsgId", TestBoot.Any).SetValue(null, (ushort)65534);
        net.SendMessageData("A.New", null, null);

        net.MsgCallBack(65535, new byte[] { 1 });
        Assert.Null(lua["OldCalled"]);
        lua.Dispose();
    }

    [Fact]
    public void Packet110_NameWithoutDot_IsLoggedWithTheSentFunctionName()
    {
        EngineHost.Reset();
        NetworkManager net = NewNetwork(new GameObject("Main"));
        List<string> errors = new List<string>();
        // Only text logged at Error level is collected.
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
        net.SendMessageData("Login.Req", null, null);

        // A hand-built incoming packet holds the name NoDot, then id 1 (the Login.Req just sent),
        // then a 0 short and a one-byte body. It is queued as event 110 and handled on the next
        // frame.
        ByteBuffer packet = new ByteBuffer();
        packet.WriteString("NoDot");
        packet.WriteShort(1);
        packet.WriteShort(0);
        packet.WriteBytes(new byte[] { 1 });
        NetworkManager.AddEvent(110, new ByteBuffer(packet.ToBytes()));
        EngineHost.RunFrame();

        // The error names both the received name and the function sent under id 1, and the event
        // queue is empty afterwards.
        Assert.Contains(errors, e => e.Contains("msg = NoDot") && e.Contains("callFuncName: Login.Req"));
        Assert.Empty(NetworkManager.sEvents);
    }

    [Fact]
    public void SendCacheBuffer_ResendsAfterLastAcknowledgedId_OrEverythingWhenUnknown()
    {
        EngineHost.Reset();
        NetworkManager net = NewNetwork(new GameObject("Main"));
        // With caching on, every send that takes an id is also cached. The no-id send takes no
        // number and is not cached, so the ids are 1 to 4.
        net.OpenCacheSendBuffer(true);
        net.SendMessageData("M.A", null, null);
        net.SendMessageDataLock("M.B", null, null);
        net.SendMessageData_NoID("M.NoId", null);
        net.SendMessageData("M.C", null, null);
        net.SendMessageData("M.D", null, null);
        Assert.Equal(new ushort[] { 1, 2, 3, 4 }, CachedIds());
        // Drains the first sends so later TakeSent calls see only resends.
        TakeSent();

        // Acknowledging 2 drops cached ids up to 2 and resends 3 and 4, which stay cached.
        net.SendCacheBuffer(2);
        Assert.Equal(new[] { ("M.C", (ushort)3), ("M.D", (ushort)4) }, TakeSent());
        Assert.Equal(new ushort[] { 3, 4 }, CachedIds());

        // Id 77 is not in the cache, so nothing is dropped and every cached packet is resent.
        net.SendCacheBuffer(77);
        Assert.Equal(new[] { ("M.C", (ushort)3), ("M.D", (ushort)4) }, TakeSent());
        Assert.Equal(new ushort[] { 3, 4 }, CachedIds());
    }

    [Fact]
    public void RemoveCacheSendBuffer_RemovesOnlyTheHead()
    {
        EngineHost.Reset();
        NetworkManager net = NewNetwork(new GameObject("Main"));
        net.OpenCacheSendBuffer(true);
        net.SendMessageData("M.A", null, null);
        net.SendMessageData("M.B", null, null);

        // Only the cache head is removed, and only when its id matches. Id 2 is not the head, so
        // nothing changes, and then 1 is removed.
        net.RemoveCacheSendBuffer(2);
        Assert.Equal(new ushort[] { 1, 2 }, CachedIds());
        net.RemoveCacheSendBuffer(1);
        Assert.Equal(new ushort[] { 2 }, CachedIds());
    }

    [Fact]
    public void ByteBuffer_RoundTripsStringShortAndBytes()
    {
        ByteBuffer w = new ByteBuffer();
        w.WriteString("Login.Req 登录");
        w.WriteString("");
        w.WriteShort(65535);
        w.WriteShort(258);
        w.WriteBytes(new byte[] { 0, 255, 7 });
        w.WriteBytes(null);
        byte[] wire = w.ToBytes();
        // From 258 to the end there are 13 bytes: 2 for the short, 4 for the length and 3 for the
        // data, then 4 for the null array's zero length. The first two are 258 big-endian, 1 then
        // 2.
        Assert.Equal(new byte[] { 1, 2 }, wire.Skip(wire.Length - 13).Take(2));

        ByteBuffer r = new ByteBuffer(wire);
        Assert.Equal("Login.Req 登录", r.ReadString());
        Assert.Equal("", r.ReadString());
        Assert.Equal(65535, r.ReadShort());
        Assert.Equal(258, r.ReadShort());
        Assert.Equal(new byte[] { 0, 255, 7 }, r.ReadBytes());
        // Null bytes were written as length 0 and read back as an empty array.
        Assert.Empty(r.ReadBytes());
        // All written data has been read, so another read throws.
        Assert.Throws<EndOfStreamException>(() => r.ReadShort());

        // A copy carries the whole packet without a length of its own.
        ByteBuffer copy = new ByteBuffer();
        copy.WriteByteBuffer(w);
        Assert.Equal(wire, copy.ToBytes());
    }
}
