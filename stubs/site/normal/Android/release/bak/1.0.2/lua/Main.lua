-- Entry script: LuaManager runs this file and then Main().
function Main()
    print("Main: Lua started")
end
