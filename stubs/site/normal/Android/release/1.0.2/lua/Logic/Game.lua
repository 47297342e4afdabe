-- The Lua game: GameManager calls Game.OnInitOK, which hands this table to ProjectManager;
-- ProjectManager, FingerManager, MonoActor and GameLogger then call its handlers.
Game = Game or {}

local function describe(gesture)
    if gesture == nil then return "nil" end
    return tostring(gesture)
end

function Game.OnPreUpdateLua(chunk)
    print("Game.OnPreUpdateLua: " .. #chunk .. " bytes")
    local f, err = load(chunk, "PreLua")
    if f then f() else print("Game.OnPreUpdateLua error: " .. err) end
end

function Game.OnInitOK(isExtractResource, isMatchVersion, isUpdateApp, isRedoLua)
    print("Game.OnInitOK", isExtractResource, isMatchVersion, isUpdateApp, isRedoLua)
    Game.inited = true
    ProjectManager.Instance:GameInitOK(Game)
end

function Game.OnPressBack() print("Game.OnPressBack") end
function Game.OnPressEnd() print("Game.OnPressEnd") end
function Game.OnApplicationPause(paused) print("Game.OnApplicationPause", paused) end

function Game.OnDragStart(gesture) print("Game.OnDragStart " .. describe(gesture)) end
function Game.OnDragUpdate(gesture) print("Game.OnDragUpdate " .. describe(gesture)) end
function Game.OnDragEnd(gesture) print("Game.OnDragEnd " .. describe(gesture)) end
function Game.OnPinchStart(gesture) print("Game.OnPinchStart " .. describe(gesture)) end
function Game.OnPinchUpdate(gesture) print("Game.OnPinchUpdate " .. describe(gesture)) end
function Game.OnPinchEnd(gesture) print("Game.OnPinchEnd " .. describe(gesture)) end
function Game.OnFingerDown(e) print("Game.OnFingerDown " .. describe(e)) end
function Game.OnFingerUp(e) print("Game.OnFingerUp " .. describe(e)) end

function Game.OnTriggerEnter(selfName, otherName) print("Game.OnTriggerEnter", selfName, otherName) end

-- Every captured log line arrives here; plain logs are only counted.
Game.logCount = Game.logCount or 0
function Game.OnHandleLog(text, stackTrace, logType)
    Game.logCount = Game.logCount + 1
    if logType ~= "Log" then print("Game.OnHandleLog [" .. logType .. "] " .. text) end
end

-- A reload of this file (debug mode) hands the new handlers over again.
if Game.inited then
    print("Game.lua reloaded")
    ProjectManager.Instance:GameInitOK(Game)
end
