-- The socket side of the Lua game: NetworkManager calls these by name ("Network.<function>").
Network = Network or {}
Network.locked = Network.locked or {}
Network.lastRecvId = Network.lastRecvId or 0

function Network.OnConnect(buffer)
    Network.connected = true
    print("Network.OnConnect")
end

function Network.OnConnectFail(buffer)
    Network.connected = false
    print("Network.OnConnectFail")
end

function Network.OnDisconnect(buffer)
    Network.connected = false
    print("Network.OnDisconnect")
end

function Network.SendMsg(funcName, msgId) print("Network.SendMsg", funcName, msgId) end

function Network.SendMsgLock(funcName, msgId)
    Network.locked[msgId] = funcName
    print("Network.SendMsgLock", funcName, msgId)
end

function Network.SendMsgUnLock(msgId)
    Network.locked[msgId] = nil
    print("Network.SendMsgUnLock", msgId)
end

-- The last id the server answered: what a resend after a reconnect starts after.
function Network.RecvServerMsgID(msgId)
    Network.lastRecvId = msgId
    print("Network.RecvServerMsgID", msgId)
end

-- The reply the game server stand-in names for every packet.
function Network.OnReply(buffer)
    Network.lastReply = buffer
    print("Network.OnReply", tostring(buffer))
end
