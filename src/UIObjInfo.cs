/// <summary>
/// Plain record holding a UI object's path, field, type and root name.
/// </summary>
public class UIObjInfo {
    public string stUIObjPath;
    public string stFieldName;
    public string stUIObjType;
    public string stRootUIObjName;
}
