/*
 * Moves server traffic between a socket client and Lua. Incoming events are queued through
 * AddEvent and drained each frame by Update, which dispatches them in OnReceiveServerMsg either to
 * a per-message Lua callback or to a named Lua function. Outgoing packets are framed by SendData
 * and placed on toSendBuffers; each tracked send first gets a nonzero 16-bit ID from
 * DeltWithLuaFunc, which also records its callback. While caching is on, tracked packets are also
 * kept in cacheSendBuffers so SendCacheBuffer can queue them again later.
 */
using System;
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;
using LuaInterface;


namespace LuaFramework {
    public  class NetworkManager : Manager
    {                                                              
        private SocketClient socket;                                
        
        //后面将接收和发送分开，这样出现死循环阻塞时不影响游戏
        public static Queue<KeyValuePair<int, ByteBuffer>> sEvents = new Queue<KeyValuePair<int, ByteBuffer>>();
		/// <summary>
		/// Outgoing framed packets, locked on every access in this class; SendConnect closes and
		/// discards whatever is still queued.
		/// </summary>
		public static Queue<ByteBuffer> toSendBuffers = new Queue<ByteBuffer>();

        //消息主键回调方法字典，这样存储使用起来十分方便。
        private static Dictionary<ushort, MsgFuncData> m_FuncDict = new Dictionary<ushort, MsgFuncData>();

        //消息编号主键数据结构 == 消息编号 : Lua回调函数
        private static Dictionary<ushort, LuaFunction> m_LuaFuncDict = new Dictionary<ushort, LuaFunction>();

        public NetworkManager() { }

        /// <summary>
        /// Creates and initialises the client on first access, so IsNoConnect, CloseConnect and the
        /// disconnect branch create one if none exists yet.
        /// </summary>
        private SocketClient SocketClient
        {
            get
            {
                if (socket == null)
                {
                    socket = new SocketClient();
                    socket.init();
                }
                return socket;
            }

        }

        /// <summary>
        /// Per-ID record of the sent function name; in this class its funcName is only read for log
        /// lines.
        /// </summary>
        private struct MsgFuncData
        {
            public string funcName;
            public LuaFunction luaFunc;
            public ushort msgId;
        }

        //消息编号  单步叠加
        static ushort eMsgId = 0;

        /// <summary>
        /// Checked by Update before and after each dispatched event, so setting it from inside a
        /// handler stops the drain mid-frame.
        /// </summary>
        static bool bPauseEvent = false;

        public static bool bLimitSendNum = true;

        public override void LaunchInitialize()
        {         
            
        }
        //卸载网络监听
        public void Unload()
        {
            
        }

        ///CallMethod(methodName, str1, str2, ...) for calling global function methodName(str1, str2, ...)

        public object[] CallMethod(string func, params object[] args)
        {
            // Calls function func in the Lua module named Network, passing args through unchanged.
            return Util.CallMethod("Network", func, args);
        }

        /// <summary>
        /// 添加到事件队列
        /// </summary>
        public static void AddEvent(int _event, ByteBuffer data)
        {
            lock (sEvents)
            {
                sEvents.Enqueue(new KeyValuePair<int, ByteBuffer>(_event, data));
            }
        }

        /// <summary>
        ///     是否暂停事件处理
        /// </summary>
        public void PauseEvent(bool bPause)
        {
            bPauseEvent = bPause;
        }

        /// <summary>
        /// 交给Command，这里不想处理太多东西。
        /// </summary>
        void Update()
        {
            // Drains every queued event this frame unless paused. The Count check inside the lock
            // repeats the outer one, so the loop ends cleanly if the queue empties between them.
            if (!bPauseEvent)
            {
                while (sEvents.Count > 0)
                {
                    KeyValuePair<int, ByteBuffer> _event = new KeyValuePair<int, ByteBuffer>();
                    lock (sEvents)
                    {
                        if (sEvents.Count == 0)
                        {
                            break;
                        }
                        _event = sEvents.Dequeue();
                    }
                    // An event equal to the default pair (key 0, null buffer) is skipped rather
                    // than dispatched.
                    if (!(new KeyValuePair<int, ByteBuffer>()).Equals(_event))
                    {
                        OnReceiveServerMsg(_event);

                        //等会处理
                        if (bPauseEvent)
                        {
                            // Remaining events stay queued and resume on a later frame once
                            // PauseEvent(false) is called.
                            break;
                        }
                    }
                }
            }
        }

        //服务器消息下发通知
        public void OnReceiveServerMsg(KeyValuePair<int, ByteBuffer> buffer)
        {

            // Key 110 payloads are parsed below; 101, 103 and 102 go to the Lua handlers
            // OnConnect, OnConnectFail and OnDisconnect; any other key only logs an error.
            switch (buffer.Key)
            {
                case 110:
                    {
                        // Fields must be read in this order, a string and then two shorts, to
                        // match the payload layout; a zero in either ID skips the matching Lua
                        // notification.
                        string msg = buffer.Value.ReadString();//接收函数名

                        ushort nUnLockMsgID = buffer.Value.ReadShort();//解锁消息ID   0 则不解锁
                        ushort nRecvMsgID = buffer.Value.ReadShort();//收到消息回应的ID 0 则无回应

                        if (nUnLockMsgID > 0)
                        {
                            CallMethod("SendMsgUnLock", nUnLockMsgID);
                        }
                        //收消息解锁
                        if (nRecvMsgID > 0)
                        {
                            CallMethod("RecvServerMsgID", nRecvMsgID);
                        }
                        // A registered callback for the unlock ID takes precedence over name
                        // dispatch. DeltWithLuaFunc never hands out 0, so an unlock ID of 0 always
                        // falls through to the name path.
                        if (m_LuaFuncDict.ContainsKey(nUnLockMsgID))
                        {
                            //回调
                            msgCallBack(nUnLockMsgID, buffer.Value);
                        }
                        else
                        {
                            if (AppConst.LogNetMessage && msg != "GlobalPart.OnResServerTime")
                            {
                                Util.TLog("ServerMsg:" + msg);
                            }

                            // The name must be exactly Module.Function:
                            // "GlobalPart.OnResServerTime" splits into two parts and calls
                            // OnResServerTime in GlobalPart with the buffer, while "A.B.C" or "A"
                            // is logged and dropped.
                            string[] list = msg.Split('.');
                            if (list.Length != 2)
                            {
                                MsgFuncData funcData;
                                // A missing entry leaves funcData at its default, so the log shows
                                // an empty function name.
                                m_FuncDict.TryGetValue(nUnLockMsgID, out funcData);

                                Util.LogError("网络消息函数参数不等于2 msg = " + msg + "msgId:" + nUnLockMsgID + " callFuncName: " + funcData.funcName);
                                return;
                            }
                            //没有回调，调用lua自身process
                            Util.CallMethod(list[0], list[1], buffer.Value);
                        }
                    }
                    break;
                case 101:
                    CallMethod("OnConnect", buffer.Value);
                    break;
                case 103:
                    CallMethod("OnConnectFail", buffer.Value);
                    break;
                case 102:
                    {
                        // Closes the socket and drops events still queued from the old connection
                        // before Lua hears about the disconnect.
                        this.SocketClient.Close();
                        lock (sEvents) sEvents.Clear();
                        CallMethod("OnDisconnect", buffer.Value);
                    }
                    break;
                default:
                    Util.LogError("错误事件");
                    break;
            }
        }
        /// <summary>
        /// 是否处于未链接状态
        /// </summary>
        public bool IsNoConnect()
        {
            return this.SocketClient.sockteClientState == global::SocketClient.netState.None;
        }
        /// <summary>
        /// 发起连接
        /// </summary>
        public void SendConnect()
        {
			// Packets queued for a previous connection are closed and discarded so they are not
			// sent once the new connection opens.
			lock (toSendBuffers) {
				while (toSendBuffers.Count > 0)
				{
					ByteBuffer buff = toSendBuffers.Dequeue();
					buff.Close();
				}
			}
            this.SocketClient.ConnectServer();
        }

        //主动请求断开
        public void CloseConnect()
        {
            this.SocketClient.Close();
            // Clearing sEvents keeps events from the closed connection from reaching Lua on the
            // next Update.
            lock (sEvents) sEvents.Clear();
        }

        /// <summary>
        /// 追加lua回调函数
        /// </summary>
        public void SendMessageData(string funcName, byte[] data, LuaFunction luaFunc)
        {
            // Tracked send with lock type 2: allocates an ID, registers luaFunc, tells Lua through
            // SendMsg, then queues the packet.
            ushort msgId = DeltWithLuaFunc(funcName, luaFunc);

            //流量统计 不统计代码解锁的信息
            CallMethod("SendMsg", funcName, msgId);

            SendData(funcName, data, luaFunc, msgId, 2);
        }
		/// <summary>
		/// 追加lua回调函数  不额外消息加次序
		/// </summary>
		public void SendMessageDataLock(string funcName, byte[] data,LuaFunction luaFunc)
		{
            ushort msgId = DeltWithLuaFunc(funcName, luaFunc);
			CallMethod ("SendMsgLock", funcName, msgId);

            // Reports through SendMsgLock and tags the cached packet with lock type 1, which
            // SendCacheBuffer uses to repeat the same Lua notification on replay.
            SendData(funcName, data, luaFunc, msgId, 1);
		}

        public void SendMessageData_NoID(string funcName, byte[] data)
        {
            // ID 0 and lock type 0: no callback, no Lua notification, and never cached, because
            // caching needs msgId > 0.
            SendData(funcName, data, null, 0, 0);
        }

        private void SendData(string funcName, byte[] data, object luaFunc, ushort msgId, ushort lockType)
        {
            //消息发包

            if (AppConst.LogNetMessage && msgId > 0)
            {
                Util.TLog(String.Format("ClientMsg:({0}){1}", msgId, funcName));
            }
            // Packet layout: function name string, 16-bit ID, then the payload bytes.
            ByteBuffer buff = new ByteBuffer();
             
            buff.WriteString(funcName);//发送json数据
            buff.WriteShort(msgId);
            buff.WriteBytes(data);

            //缓存发包体
            SendBuffer cacheBuffer = new SendBuffer();
            cacheBuffer.msgId = msgId;
            cacheBuffer.funcName = funcName;
            cacheBuffer.lockType = lockType;
            cacheBuffer.buff = new ByteBuffer();
            cacheBuffer.buff.WriteByteBuffer(buff);
            if (bCacheSendBuffer && msgId > 0)
            {
                cacheSendBuffers.Enqueue(cacheBuffer);
            }
            lock (toSendBuffers)
            {
				toSendBuffers.Enqueue(buff);
            } 
        }

        /// <summary>
        /// 处理Lua函数 消息编号
        /// </summary>
        /// <param name="funcName"></param>
        /// <param name="luaFunc"></param>
        /// <returns></returns>
        private ushort DeltWithLuaFunc(string funcName, LuaFunction luaFunc)
        {
            //消息编号加1
            eMsgId++;
            // uint16 的最大值为（2^16) - 1
            if (eMsgId == 0) 
            {
                // IDs run from 1 through 65535: after 65535 the increment wraps to 0, which is
                // bumped to 1, so 0 stays free for untracked sends and for "no unlock" in replies.
                eMsgId = 1;
            }
            // After a wrap the same ID comes back. The old callback is removed even when this send
            // has none, so a reply to it cannot reach the old one.
            m_LuaFuncDict.Remove(eMsgId);
            //加入回调
            if (luaFunc != null)
            {
                m_LuaFuncDict.Add(eMsgId, luaFunc);
            }

            MsgFuncData data = new MsgFuncData();
            data.msgId = eMsgId;
            data.funcName = funcName;
            data.luaFunc = luaFunc;
            //加入
            if (m_FuncDict.ContainsKey(eMsgId))
            {
                // Any record left from an earlier use of this ID is replaced; Add alone would
                // throw on the duplicate key.
                m_FuncDict.Remove(eMsgId);
            }
            m_FuncDict.Add(eMsgId, data);
            return eMsgId;
        }
        /// <summary>
        /// 析构函数
        /// </summary>
        void OnDestroy() {
            // Uses the field, not the SocketClient property, so destroying a manager that never
            // connected does not create a client just to close it.
            if (socket != null)
            {
                socket.Close();
                socket = null;
            }
        }

        /// <summary>
        /// 协议处理回调  {buffer：收到的字节数据，length: 数据长度}
        /// </summary>
        public void MsgCallBack(ushort msgId, byte[] data)
        {
            // Ignores IDs without a registered callback; otherwise copies data into a fresh buffer
            // via WriteClientBytes and passes that to the callback.
            if (!m_LuaFuncDict.ContainsKey(msgId))
            {
                return;
            }
            ByteBuffer newbuffer = new ByteBuffer();
            newbuffer.WriteClientBytes(data);

            msgCallBack(msgId, new ByteBuffer(newbuffer.ToBytes()));
        }

        /// <summary>
        /// 发起lua函数回调（消息处理）
        /// </summary>
        private void msgCallBack(ushort msgId, params object[] args)
        {
            // The callback is looked up, not removed: its m_LuaFuncDict entry goes only when
            // DeltWithLuaFunc reuses the ID, while the m_FuncDict record is removed after the
            // call.
            if (!m_LuaFuncDict.ContainsKey(msgId)) return;

            LuaFunction luaFunc = m_LuaFuncDict[msgId];
            if (AppConst.LogNetMessage)
            {
                Util.TLog(string.Format("ServerMsg:({0})", msgId));
            }
            luaFunc.LazyCall(args);
            m_FuncDict.Remove(msgId);
        }
        /// <summary>
        /// 是否打开缓存发包
        /// </summary>
        /// <param name="bCache"></param>
        public void OpenCacheSendBuffer(bool bCache)
        {
            if (bCache)
            {
                Util.TLogWarning("开启缓存发包");
            }
            else
            {
                Util.TLogWarning("关闭缓存发包");
            }
            bCacheSendBuffer = bCache;
        }
        /// <summary>
        /// 发送上行消息未成功的包
        /// </summary>
        public void SendCacheBuffer(ushort lastMsgID)
        {
            // Drops cached packets up to and including lastMsgID, then queues copies of the rest
            // again. Example: with 5, 6 and 7 cached and lastMsgID 6, packets 5 and 6 are closed
            // and 7 is resent; with lastMsgID 9, which is not cached, nothing is dropped and all
            // three are resent.
            Util.TLogWarning("发送缓存包，缓存数:" + cacheSendBuffers.Count);
            if (cacheSendBuffers.Count == 0)
            {
                return;
            }

            bool bHaveLast = false;
            foreach(var item in cacheSendBuffers)
            {
                if (lastMsgID == item.msgId)
                {
                    bHaveLast = true;
                    break;
                }
            }
            if (bHaveLast)
            {
                //把到找到目前难以的发送消息，删除之前的发送消息
                while (cacheSendBuffers.Count > 0)
                {
                    SendBuffer cachebuff = cacheSendBuffers.Dequeue();
                    cachebuff.buff.Close();
                    if (cachebuff.msgId == lastMsgID)
                    {
                        break;
                    }
                }
            }
            // More than 20 leftovers only logs an error; all of them are still resent.
            if (cacheSendBuffers.Count > 20)
            {
                Util.LogError("缓存包达到" + cacheSendBuffers.Count + "个");
            }
            Util.TLogWarning("发送未发送成功的包，个数:" + cacheSendBuffers.Count);
            // Items are not dequeued here, so they stay cached until RemoveCacheSendBuffer or a
            // later SendCacheBuffer removes them.
            foreach (var item in cacheSendBuffers)
            {
                if (AppConst.LogNetMessage && item.msgId > 0)
                {
                    if (m_FuncDict.ContainsKey(item.msgId))
                    {
                        Util.TLog(String.Format("缓存发送:ClientMsg:({0}){1}", item.msgId, m_FuncDict[item.msgId].funcName));
                    }
                    else
                    {
                        Util.TLog(String.Format("缓存发送:ClientMsg:({0})", item.msgId));
                    }
                }
                // Repeats the Lua notification made on the first send; lock type 0 never reaches
                // the cache.
                switch (item.lockType)
                {
                    case 1://锁的类型  服务器返回结果之前不能发其他消息
                        CallMethod("SendMsgLock", item.funcName, item.msgId);
                        break;
                    case 2://不锁
                        CallMethod("SendMsg", item.funcName, item.msgId);
                        break;
                }
                // Queues a fresh copy, so the cached buffer itself is kept for a possible later
                // replay.
                ByteBuffer newbuffer = new ByteBuffer();
                newbuffer.WriteByteBuffer(item.buff);
                lock (toSendBuffers)
                {
                    toSendBuffers.Enqueue(newbuffer);
                }
            }
        }
        /// <summary>
        /// 删除当步缓存包头
        /// </summary>
        /// <param name="msgId"></param>
        public void RemoveCacheSendBuffer(ushort msgId)
        {
            // Removes only the oldest cached packet, and only when its ID matches, so IDs must be
            // confirmed in send order; an out-of-order ID leaves the cache unchanged.
            if (cacheSendBuffers.Count == 0)
            {
                return;
            }
            if (cacheSendBuffers.Peek().msgId != msgId)
            {
                return;
            }
            cacheSendBuffers.Dequeue().buff.Close();
        }

        /// <summary>
        /// A cached outgoing packet with the ID, function name and lock type needed to replay it.
        /// </summary>
        public struct SendBuffer
        {
            public ushort msgId;
            public string funcName;
            public ushort lockType;
            public ByteBuffer buff;
        }
        //是否开启缓存发包， 在断线重联的时候关闭
        static private bool bCacheSendBuffer = false;
        //缓存待发送的包
        public static Queue<SendBuffer> cacheSendBuffers = new Queue<SendBuffer>();
   }
}
