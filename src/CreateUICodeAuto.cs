/*
 * Generates a UI binding script, in C# or Lua, for a Unity UI hierarchy. CreateAutoClass collects
 * Image, Text, Button, Toggle and layout-group components whose object names start with "_". Each
 * becomes a UIObjInfo holding a field name, a path and the name of the variable to search from.
 * Three passes then run in order: OptimizeUIObjPath splits deep paths into intermediate Transform
 * entries, CombineNodeByNMinChildNode folds away Transform entries with few children, and
 * SameParentInTogether reorders the list so each variable is declared before it is searched from.
 * The static fields carry state between these steps and are reset at the start of each
 * CreateAutoClass call, so the private helpers only work inside that call.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class CreateUICodeAuto
{
    /// <summary>
    /// Every field name handed out during the current run, checked so that no two generated members
    /// or locals share a name.
    /// </summary>
    static List<string> m_listFieldName = null;
    /// <summary>
    /// Maps "root/raw node name" to the field name of the Transform entry created for that
    /// intermediate node, so later paths through the same node reuse it.
    /// </summary>
    static Dictionary<string, string> m_dicUIObjNode;
    /// <summary>
    /// The object the generated script sits on; every path is built relative to it.
    /// </summary>
    static Transform m_transTarget;

    /// <summary>
    /// Number of Transform entries inserted so far; they are kept at the head of the list in
    /// creation order, which places each parent node before its children.
    /// </summary>
    static int m_nTransformCount;

    /// <summary>
    /// A Transform entry keeps its own variable only if at least this many entries name it as their
    /// root; below that its children reach their objects through longer paths instead.
    /// </summary>
    private const int NMinChildNode = 4;

    /// <summary>
    /// Any createCodeType other than CSharp produces Lua. With a null or empty file path the lists
    /// are still built, but nothing is written.
    /// </summary>
    public static void CreateAutoClass(enCreateCodeType createCodeType, string stCreateCodeFilePath, Transform transTarget, string stClassName)
    {
        List<UIObjInfo> listUIObjInfo = new List<UIObjInfo>();
        m_listFieldName = new List<string>();
        m_dicUIObjNode = new Dictionary<string, string>();
        m_transTarget = transTarget;

        m_nTransformCount = 0;
        // The true argument includes inactive objects, and the search also covers transTarget
        // itself.
        Image[] transImage = transTarget.GetComponentsInChildren<Image>(true);
        string stUIObjType = "Image";
        SetUIObjPathInfo(listUIObjInfo, transImage, stUIObjType);

        Text[] transText = transTarget.GetComponentsInChildren<Text>(true);
        stUIObjType = "Text";
        SetUIObjPathInfo(listUIObjInfo, transText, stUIObjType);

        Button[] transButton = transTarget.GetComponentsInChildren<Button>(true);
        stUIObjType = "Button";
        SetUIObjPathInfo(listUIObjInfo, transButton, stUIObjType);

        Toggle[] transToggle = transTarget.GetComponentsInChildren<Toggle>(true);
        stUIObjType = "Toggle";
        SetUIObjPathInfo(listUIObjInfo, transToggle, stUIObjType);

        // The three layout-group kinds are merged into one array in vertical, horizontal, grid
        // order, so all become entries of type "LayoutGroup". An element's index in this merged
        // array is what AddUIObjPathInfo appends to a repeated name.
        LayoutGroup[] transLayoutGroupV = transTarget.GetComponentsInChildren<VerticalLayoutGroup>(true);
        LayoutGroup[] transLayoutGroupH = transTarget.GetComponentsInChildren<HorizontalLayoutGroup>(true);
        LayoutGroup[] transLayoutGroupG = transTarget.GetComponentsInChildren<GridLayoutGroup>(true);

        int NumLayoutGroup = transLayoutGroupV.Length + transLayoutGroupH.Length+ transLayoutGroupG.Length;
        LayoutGroup[] transLayoutGroup = new LayoutGroup[NumLayoutGroup];

        for (int i =0; i < transLayoutGroupV.Length; i++)
        {
            transLayoutGroup[i] = transLayoutGroupV[i];
        }

        for (int i = 0; i < transLayoutGroupH.Length; i++)
        {
            int nIndex = transLayoutGroupV.Length + i;
            transLayoutGroup[nIndex] = transLayoutGroupH[i];
        }

        for (int i = 0; i < transLayoutGroupG.Length; i++)
        {
            int nIndex = transLayoutGroupV.Length + transLayoutGroupH.Length + i;
            transLayoutGroup[nIndex] = transLayoutGroupG[i];
        }

        stUIObjType = "LayoutGroup";
        SetUIObjPathInfo(listUIObjInfo, transLayoutGroup, stUIObjType);
        // Order matters: combining needs the Transform entries created by the path split, and the
        // reordering relies on those entries sitting before their children.
        OptimizeUIObjPath(listUIObjInfo);
        CombineNodeByNMinChildNode(listUIObjInfo);
        List<UIObjInfo> resultListUIObjInfo = SameParentInTogether(listUIObjInfo);
        if (createCodeType == enCreateCodeType.CSharp)
        {
            CreateCSharpCode(stCreateCodeFilePath, stClassName, resultListUIObjInfo);
        }
        else
        {
            CreateLuaCode(stCreateCodeFilePath, stClassName, resultListUIObjInfo);
        }
    }

    private static void SetUIObjPathInfo(List<UIObjInfo> listUIObjInfo, Component[] transUIObjs, string stUIObjType)
    {
        for (int i = 0; i < transUIObjs.Length; i++)
        {
            Transform transUIObj = transUIObjs[i].transform;
            // Only objects named with a leading "_" are exported, and the underscore stays in the
            // name, so an object "_Close" yields the C# member "m_Close".
            if (!transUIObj.name.StartsWith("_"))
                continue;
            string stUIObjPath = GetUIObjPath(transUIObj);

            // Spaces become "_" here, so "_Btn Ok" gives "_Btn_Ok"; intermediate nodes created
            // later skip this step and simply lose their spaces in RemoveUnLegalChar.
            string stFieldName = transUIObj.name.Replace(" ", "_");

            AddUIObjPathInfo(listUIObjInfo, stUIObjType, i, stFieldName, stUIObjPath);
        }
    }

    /// <summary>
    /// The default root "transform" is the MonoBehaviour's own transform in the generated C# and
    /// the local set in Awake in the generated Lua. The entry is returned so callers can read its
    /// final, possibly suffixed, field name.
    /// </summary>
    private static UIObjInfo AddUIObjPathInfo(List<UIObjInfo> listUIObjInfo, string stUIObjType, int i, string stFieldName, string stUIObjPath, string stRootUIObjName = "transform")
    {
        UIObjInfo uiObjInfo = new UIObjInfo();
        uiObjInfo.stUIObjPath = stUIObjPath;

        uiObjInfo.stFieldName = RemoveUnLegalChar(stFieldName);

        // Field names must be unique across all component types, and a repeat gets the array index
        // appended until it is unique. For example, a "_Close" object with both Image and Button
        // gives "_Close" for the Image and "_Close3" for the Button if it sits at index 3 of the
        // Button array. Collection order decides which entry keeps the plain name, and Image is
        // collected first.
        while (m_listFieldName.Contains(uiObjInfo.stFieldName))
        {
            uiObjInfo.stFieldName = uiObjInfo.stFieldName + i;
        }
        m_listFieldName.Add(uiObjInfo.stFieldName);

        uiObjInfo.stUIObjType = stUIObjType;
        uiObjInfo.stRootUIObjName = stRootUIObjName;

        // Transform entries go in after the earlier Transform entries at the head of the list,
        // while component entries are appended at the end.
        if (stUIObjType == "Transform")
        {
            listUIObjInfo.Insert(m_nTransformCount, uiObjInfo);
            m_nTransformCount++;
        }
        else
        {
            listUIObjInfo.Add(uiObjInfo);
        }

        return uiObjInfo;
    }

    /// <summary>
    /// Builds the path from just below transTarget down to this node, as the generated script on
    /// transTarget looks it up. For example, Canvas/_Panel/_Btn with target Canvas gives
    /// "_Panel/_Btn", and with target _Panel gives "_Btn".
    /// </summary>
    private static string GetUIObjPath(this Transform transform)
    {
        string tNameStr = transform.name;
        // If the node is the target itself, the loop never runs and its bare name is returned.
        while (transform != m_transTarget && transform.parent != m_transTarget)
        {
            tNameStr = string.Format("{0}/{1}", transform.parent.name, tNameStr);
            transform = transform.parent;
        }
        return tNameStr;
    }

    /// <summary>
    /// 去除非法字符
    /// </summary>
    static string RemoveUnLegalChar(string stOriginalChar)
    {
        // For example "_Item(1)" becomes "_Item1". Other characters, such as "-" or ".", are kept.
        stOriginalChar = stOriginalChar.Replace(" ", string.Empty);
        stOriginalChar = stOriginalChar.Replace("(", string.Empty);
        stOriginalChar = stOriginalChar.Replace(")", string.Empty);
        stOriginalChar = stOriginalChar.Replace("（", string.Empty);
        stOriginalChar = stOriginalChar.Replace("）", string.Empty);

        return stOriginalChar;
    }

    /// <summary>
    /// Each pass looks at every entry whose path still has several segments. It turns the first
    /// segment into a Transform entry, or reuses an existing one, makes that entry the root and
    /// drops the segment from the path. Example: Image "_Panel/_Bg/_Icon" gives Transform "_Panel"
    /// under "transform", then Transform "_Bg" under "_Panel", leaving the Image with root "_Bg"
    /// and path "_Icon".
    /// </summary>
    private static void OptimizeUIObjPath(List<UIObjInfo> listUIObjInfo)
    {
        bool bContinueOptimize = false;
        for (int i = 0; i < listUIObjInfo.Count; i++)
        {
            UIObjInfo uiObjInfo = listUIObjInfo[i];

            string[] stNodeArray = uiObjInfo.stUIObjPath.Split('/');

            if (stNodeArray.Length > 1)
            {
                bContinueOptimize = true;

                string stNodeField = stNodeArray[0];
                // Nodes are keyed by root and raw name, and map to their field name. An existing
                // node is reused only when it hangs off the same root, so equally named nodes under
                // different parents get separate Transform entries.
                string stNodeKey = uiObjInfo.stRootUIObjName + "/" + stNodeField;
                if (m_dicUIObjNode.ContainsKey(stNodeKey))
                {
                    uiObjInfo.stRootUIObjName = m_dicUIObjNode[stNodeKey];
                }
                else
                {
                    string stOriginalRootUIObjName = uiObjInfo.stRootUIObjName;
                    // Inserting at the head shifts the current entry to i + 1, so it is examined
                    // again in this same pass. When an existing node is reused there is no shift,
                    // and the entry waits for the next pass; this is why the method recurses until
                    // a pass finds no multi-segment path. The new entry's path is a single name,
                    // so it is never split itself.
                    UIObjInfo tempUiObjInfo = AddUIObjPathInfo(listUIObjInfo, "Transform", i, stNodeField, stNodeArray[0], stOriginalRootUIObjName);

                    uiObjInfo.stRootUIObjName = tempUiObjInfo.stFieldName;

                    m_dicUIObjNode[stNodeKey] = tempUiObjInfo.stFieldName;
                }

                uiObjInfo.stUIObjPath = stNodeArray[1];
                for (int j = 2; j < stNodeArray.Length; j++)
                {
                    uiObjInfo.stUIObjPath = string.Format("{0}/{1}", uiObjInfo.stUIObjPath, stNodeArray[j]);
                }
            }
        }

        if (bContinueOptimize)
        {
            OptimizeUIObjPath(listUIObjInfo);
        }
    }

    /// <summary>
    /// For each Transform entry, counts the entries naming it as root, components and Transform
    /// entries alike. If there are fewer than NMinChildNode, it moves them up to its own root with
    /// its path prefixed, then removes it. Example: Transform "_Bg" (root "_Panel", path "_Bg")
    /// holding only Image "_Icon" leaves the Image with root "_Panel" and path "_Bg/_Icon". Parents
    /// sit before their children, so children handed up to an already visited parent do not change
    /// that parent's count.
    /// </summary>
    private static void CombineNodeByNMinChildNode(List<UIObjInfo> listUIObjInfo)
    {
        int nSameParentUIObjCount = 0;
        List<int> SameParentUIIndex = new List<int>();
        for (int i = 0; i < listUIObjInfo.Count; i++)
        {
            UIObjInfo uiObjInfo = listUIObjInfo[i];
            if (uiObjInfo.stUIObjType != "Transform")
                continue;

            nSameParentUIObjCount = 0;
            SameParentUIIndex.Clear();
            for (int j = 0; j < listUIObjInfo.Count; j++)
            {
                UIObjInfo tempUIObjInfo = listUIObjInfo[j];
                if (uiObjInfo.stFieldName == tempUIObjInfo.stRootUIObjName)
                {
                    nSameParentUIObjCount += 1;
                    SameParentUIIndex.Add(j);
                }
            }

            //节点数目小于阈值
            if (nSameParentUIObjCount < NMinChildNode)
            {
                //1.将该节点的与父节点一起存储的子节点，更改与父节点的存储关系
                for (int j = 0; j < SameParentUIIndex.Count; j++)
                {
                    int nIndex = SameParentUIIndex[j];
                    UIObjInfo tempUIObjInfo = listUIObjInfo[nIndex];
                    tempUIObjInfo.stRootUIObjName = uiObjInfo.stRootUIObjName;
                    tempUIObjInfo.stUIObjPath = string.Format("{0}/{1}", uiObjInfo.stUIObjPath, tempUIObjInfo.stUIObjPath);
                }

                //2.移除该节点，保留子节点
                listUIObjInfo.RemoveAt(i);
                // Stepping back keeps the entry that slid into position i from being skipped.
                i -= 1;
            }
        }
    }

    /// <summary>
    /// Works in rounds. Each round takes the first Transform entry left and emits it, then its
    /// direct children; after each child that is a Transform, it emits that child's own children
    /// found from the child's position onward. When no Transform entries remain, the leftovers are
    /// appended in their current order. Because Transform entries precede their children, each
    /// emitted entry follows the entry named as its root, which the generated lookups need.
    /// </summary>
    private static List<UIObjInfo> SameParentInTogether(List<UIObjInfo> listUIObjInfo)
    {
        List<UIObjInfo> reSultListUIObjInfo = new List<UIObjInfo>();

        int i = 0;
        while (listUIObjInfo.Count > 0)
        {
            if (i >= listUIObjInfo.Count)
            {
                reSultListUIObjInfo.AddRange(listUIObjInfo);
                break;
            }

            UIObjInfo uiObjInfo = listUIObjInfo[i];
            if (uiObjInfo.stUIObjType != "Transform")
            {
                i++;
                continue;
            }

            reSultListUIObjInfo.Add(uiObjInfo);
            listUIObjInfo.RemoveAt(i);
            for (int j = 0; j < listUIObjInfo.Count; j++)
            {
                UIObjInfo childUIObjInfo = listUIObjInfo[j];

                if (uiObjInfo.stFieldName == childUIObjInfo.stRootUIObjName)
                {
                    reSultListUIObjInfo.Add(childUIObjInfo);
                    listUIObjInfo.RemoveAt(j);
                    // Removal shifts the next entry into j, so j steps back; that position,
                    // clamped to 0, is also where the scan for this child's own children starts.
                    j--;
                    if (childUIObjInfo.stUIObjType == "Transform")
                    {
                        int nIndex = j;
                        if (nIndex < 0)
                            nIndex = 0;
                        for (; nIndex < listUIObjInfo.Count; nIndex++)
                        {
                            UIObjInfo tempUIObjInfo = listUIObjInfo[nIndex];
                            if (childUIObjInfo.stFieldName == tempUIObjInfo.stRootUIObjName)
                            {
                                reSultListUIObjInfo.Add(tempUIObjInfo);
                                listUIObjInfo.RemoveAt(nIndex);
                                nIndex--;
                            }
                        }
                    }

                }
            }
            
            i = 0;              //不断删除，取最顶部的父节点
        }

        return reSultListUIObjInfo;
    }



    /// <summary>
    /// Emits a MonoBehaviour with a private member "m" + field name for each component entry, plus
    /// an Awake that looks them up. Transform entries become locals inside Awake. CreateAutoClass
    /// never passes stNameSpace, so no namespace is written from there. Example: Image "_Icon" with
    /// root "_Bg" and path "_Icon" becomes m_Icon =
    /// _Bg.FindChild("_Icon").GetComponent&lt;Image&gt;();
    /// </summary>
    private static void CreateCSharpCode(string stCreateCodeFilePath, string stClassName, List<UIObjInfo> listUIObjInfo, string stNameSpace = "")
    {
        if (string.IsNullOrEmpty(stCreateCodeFilePath))
            return;

        StringBuilder sbCode = new StringBuilder();
        if (!string.IsNullOrEmpty(stNameSpace))
        {
            sbCode.AppendFormat(string.Format("namespace {0}\n", stNameSpace));
            sbCode.AppendLine("{");
        }

        sbCode.AppendLine("using UnityEngine;");
        sbCode.AppendLine("using UnityEngine.UI;");
        sbCode.AppendLine("using System.Collections;");
        sbCode.AppendLine(string.Empty);
        sbCode.AppendFormat("public class {0} : MonoBehaviour\n", stClassName);
        sbCode.AppendLine("{");

        //创建成员
        for (int i = 0; i < listUIObjInfo.Count; i++)
        {
            UIObjInfo uiObjInfo = listUIObjInfo[i];

            if (uiObjInfo.stUIObjType == "Transform")
                continue;

            sbCode.AppendFormat("    private {0}       m{1};\n", uiObjInfo.stUIObjType, uiObjInfo.stFieldName);
        }
        sbCode.AppendLine("    ");

        sbCode.AppendLine("    protected void Awake()");
        sbCode.AppendLine("    {");
        //创建查找语句
        for (int i = 0; i < listUIObjInfo.Count; i++)
        {
            UIObjInfo uiObjInfo = listUIObjInfo[i];

            if (uiObjInfo.stUIObjType == "Transform")
            {
                sbCode.AppendLine(string.Empty);
                sbCode.AppendFormat("\n        {0} {1} = {2}.FindChild(\"{3}\");\n", uiObjInfo.stUIObjType, uiObjInfo.stFieldName, uiObjInfo.stRootUIObjName, uiObjInfo.stUIObjPath);
            }
            else
            {
                sbCode.AppendFormat("        m{0} = {1}.FindChild(\"{2}\").GetComponent<{3}>();\n", uiObjInfo.stFieldName, uiObjInfo.stRootUIObjName, uiObjInfo.stUIObjPath, uiObjInfo.stUIObjType);
            }
        }
        sbCode.AppendLine("    }");


        sbCode.AppendLine(string.Empty);
        sbCode.AppendLine("}");

        if (!string.IsNullOrEmpty(stNameSpace))
        {
            sbCode.AppendLine("}");
        }

        // WriteAllText replaces any existing file at this path.
        File.WriteAllText(stCreateCodeFilePath, sbCode.ToString());
    }

    /// <summary>
    /// Emits a Lua table named stClassName whose Awake stores the object and its transform, then
    /// calls Init, where the lookups are generated. Transform entries become Init locals, while
    /// layout groups, Images and Texts become fields on the table. Buttons are wired with AddClick
    /// to this.On&lt;field&gt;. Toggles have isOn read once into this.is&lt;field&gt; and are wired
    /// with AddToggle to this.OnIs&lt;field&gt;.
    /// </summary>
    private static void CreateLuaCode(string stCreateCodeFilePath, string stClassName, List<UIObjInfo> listUIObjInfo)
    {
        if (string.IsNullOrEmpty(stCreateCodeFilePath))
            return;

        StringBuilder sbCode = new StringBuilder();
        sbCode.AppendFormat("--region {0}.lua\n", stClassName);
        sbCode.AppendLine("--Date");
        sbCode.AppendLine(string.Empty);
        sbCode.AppendLine("--标注代码用途");
        sbCode.AppendLine(string.Empty);
        sbCode.AppendFormat("{0} = {1}\n", stClassName, "{}");
        sbCode.AppendFormat("local this   = {0}\n", stClassName);
        sbCode.AppendLine("local transform     = nil               --根目录");
        sbCode.AppendLine("local gameObject    = nil               --界面对象");
        sbCode.AppendLine("local mLuaBehaviour = nil              ");

        sbCode.AppendLine(string.Empty);
        sbCode.AppendLine(string.Empty);
        sbCode.AppendLine("--启动事件--");
        sbCode.AppendFormat("function {0}.Awake(obj)\n", stClassName);
        sbCode.AppendLine("\tgameObject = obj;");
        sbCode.AppendLine("\ttransform  = obj.transform;");
        sbCode.AppendLine("    this.Init()");
        sbCode.AppendLine("end");

        sbCode.AppendLine(string.Empty);
        sbCode.AppendLine("--初始化UI");
        sbCode.AppendFormat("function {0}.Init()\n", stClassName);
        sbCode.AppendLine("    --获取界面相关对象 ");
        sbCode.AppendLine("    mLuaBehaviour = transform:GetComponent('LuaBehaviour')    ");
        sbCode.AppendLine(string.Empty);
        sbCode.AppendLine("    --初始化其他信息");

        //创建查找语句
        for (int i = 0; i < listUIObjInfo.Count; i++)
        {
            UIObjInfo uiObjInfo = listUIObjInfo[i];

            if (uiObjInfo.stUIObjType == "Transform")
            {
                sbCode.AppendFormat("\n    local {0} = {1}:FindChild('{2}');\n", uiObjInfo.stFieldName, uiObjInfo.stRootUIObjName, uiObjInfo.stUIObjPath);
            }
            else if (uiObjInfo.stUIObjType == "LayoutGroup")
            {
                sbCode.AppendFormat("\n    this.{0} = PanleFindChild({1}.gameObject,'{2}')\n", uiObjInfo.stFieldName, uiObjInfo.stRootUIObjName, uiObjInfo.stUIObjPath);
            }
            else if (uiObjInfo.stUIObjType == "Button")
            {
                sbCode.AppendLine(string.Empty);
                sbCode.AppendFormat("    --添加On_{0}事件监听\n", uiObjInfo.stFieldName);
                sbCode.AppendFormat("\tlocal Obj{0}Btn = PanleFindChild({1}.gameObject,'{2}')\n", uiObjInfo.stFieldName, uiObjInfo.stRootUIObjName, uiObjInfo.stUIObjPath);
                sbCode.AppendFormat("    mLuaBehaviour:AddClick(Obj{0}Btn,this.On{0})\n", uiObjInfo.stFieldName);
            }
            else if (uiObjInfo.stUIObjType == "Toggle")
            {
                sbCode.AppendLine(string.Empty);
                sbCode.AppendLine("    --是否勾选");
                sbCode.AppendFormat("    this.is{0} = PanleFindChildComponent({1}.gameObject,'{2}','{3}').isOn;\n", uiObjInfo.stFieldName, uiObjInfo.stRootUIObjName, uiObjInfo.stUIObjPath, uiObjInfo.stUIObjType);
                sbCode.AppendFormat("    --添加On_{0}事件监听\n", uiObjInfo.stFieldName);
                sbCode.AppendFormat("\tlocal Obj{0}Btn = PanleFindChild({1}.gameObject,'{2}')\n", uiObjInfo.stFieldName, uiObjInfo.stRootUIObjName, uiObjInfo.stUIObjPath);
                sbCode.AppendFormat("    mLuaBehaviour:AddToggle(Obj{0}Btn,this.OnIs{0},{1})\n", uiObjInfo.stFieldName, "{}");
            }
            else
            {
                sbCode.AppendFormat("    this.{0} = PanleFindChildComponent({1}.gameObject,'{2}','{3}');\n", uiObjInfo.stFieldName, uiObjInfo.stRootUIObjName, uiObjInfo.stUIObjPath, uiObjInfo.stUIObjType);
            }
        }

        sbCode.AppendLine("end");

        sbCode.AppendLine(string.Empty);
        sbCode.AppendLine("--销毁自身");
        sbCode.AppendFormat("function {0}.OnDestroy()\n", stClassName);
        sbCode.AppendLine("    transform   = nil");
        sbCode.AppendLine("    gameObject  = nil");
        sbCode.AppendLine("    mLuaBehaviour  = nil");
        sbCode.AppendLine("end");


        sbCode.AppendLine(string.Empty);

        // Empty handler functions are generated for Buttons only.
        for (int i = 0; i < listUIObjInfo.Count; i++)
        {
            UIObjInfo uiObjInfo = listUIObjInfo[i];

            if (uiObjInfo.stUIObjType == "Button")
            {
                sbCode.AppendFormat("--{0}事件\n", uiObjInfo.stFieldName);
                sbCode.AppendFormat("function {0}.On{1}(go)\n", stClassName, uiObjInfo.stFieldName);
                sbCode.AppendLine(string.Empty);
                sbCode.AppendLine("end");
                sbCode.AppendLine(string.Empty);
            }
        }

        sbCode.AppendLine("--endregion");

        File.WriteAllText(stCreateCodeFilePath, sbCode.ToString());
    }
}
