-- Entry script: LuaManager runs this file and then Main().
function Main()
    io.stdout:setvbuf("no")   -- Lua's print shares the console with the engine's log
    print("Main: Lua started")
end
