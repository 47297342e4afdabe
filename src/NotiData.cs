/// <summary>
/// A background task's report, handed to its callback on the main thread.
/// </summary>
public class NotiData
{
    public string evName;
    public object[] evParam;

    public NotiData(string name, params object[] param)
    {
        this.evName = name;
        this.evParam = param;
    }
}
