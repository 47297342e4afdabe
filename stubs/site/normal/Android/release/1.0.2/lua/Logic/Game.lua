-- The Lua game: GameManager calls Game.OnInitOK, which hands this table to ProjectManager;
-- ProjectManager, FingerManager, MonoActor and GameLogger then call its handlers.
Game = Game or {}
Game.calls = Game.calls or {}   -- per handler: how often it ran and what it got last

local function got(name, ...)
    local c = Game.calls[name] or { count = 0 }
    c.count, c.args = c.count + 1, table.pack(...)
    Game.calls[name] = c
    print("Game." .. name, ...)
end

function Game.OnPreUpdateLua(chunk)
    got("OnPreUpdateLua", #chunk .. " bytes")
    local f, err = load(chunk, "=PreLua")
    if f then f() else print("Game.OnPreUpdateLua: " .. err) end
end

function Game.OnInitOK(isExtractResource, isMatchVersion, isUpdateApp, isRedoLua)
    got("OnInitOK", isExtractResource, isMatchVersion, isUpdateApp, isRedoLua)
    Game.inited = true
    ProjectManager.Instance:GameInitOK(Game)
end

function Game.OnPressBack() got("OnPressBack") end
function Game.OnPressEnd() got("OnPressEnd") end
function Game.OnApplicationPause(paused) got("OnApplicationPause", paused) end

function Game.OnDragStart(gesture) got("OnDragStart", gesture) end
function Game.OnDragUpdate(gesture) got("OnDragUpdate", gesture) end
function Game.OnDragEnd(gesture) got("OnDragEnd", gesture) end
function Game.OnPinchStart(gesture) got("OnPinchStart", gesture) end
function Game.OnPinchUpdate(gesture) got("OnPinchUpdate", gesture) end
function Game.OnPinchEnd(gesture) got("OnPinchEnd", gesture) end
function Game.OnFingerDown(e) got("OnFingerDown", e) end
function Game.OnFingerUp(e) got("OnFingerUp", e) end

function Game.OnTriggerEnter(selfName, otherName) got("OnTriggerEnter", selfName, otherName) end

-- Every captured log line arrives here; plain logs are only counted, not printed again.
function Game.OnHandleLog(text, stackTrace, logType)
    local c = Game.calls.OnHandleLog or { count = 0 }
    c.count, c.args = c.count + 1, table.pack(text, stackTrace, logType)
    Game.calls.OnHandleLog = c
    if logType ~= "Log" then print("Game.OnHandleLog", logType, text) end
end

-- A reload of this file (debug mode) hands the new handlers over again.
if Game.inited then
    print("Game.lua reloaded")
    ProjectManager.Instance:GameInitOK(Game)
end
