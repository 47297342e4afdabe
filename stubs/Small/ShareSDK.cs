// Stand-in for the share SDK's entry class (cn.sharesdk.unity3d): only its result delegate is used here.
using System.Collections;

namespace cn.sharesdk.unity3d
{
    public class ShareSDK
    {
        public delegate void EventHandler(int reqID, int state, int type, Hashtable data);
    }
}
