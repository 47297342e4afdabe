/*
 * Creates, caches and places UI views. Init builds the single instance and one stretched layer
 * object per LayoutType under the Gengxin child of the ProjectManager. Each Open looks up the
 * view's config in ViewConst.panelConfig and loads and caches the prefab on first use. It then
 * moves the view to its layer, sets controller and data, and calls Open. Every static call goes
 * through _Ins, so Init must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CSharpProject
{
    public class ViewManager : MonoBehaviour
    {
        private Dictionary<LayoutType, Transform> _Layout = new Dictionary<LayoutType, Transform>();
        private static ViewManager _Ins = null;
        private static float screenWidth;
        private static float screenHeight;
        private static CanvasScaler canvasScaler;

        /// <summary>
        /// Views by type; entries are added once and never removed, so closed views are reopened
        /// from here.
        /// </summary>
        private Dictionary<ViewType, ViewBase> currView = new Dictionary<ViewType, ViewBase>();

        public ViewManager()
        {
        }

        private void OpenView<V>(ViewType viewType, ControllerBase control, object data) where V : ViewBase
        {
            ViewBase view = null;

            ViewConfig config = ViewConst.panelConfig[viewType];
            // A cached view is reused as is, even when V differs from the type first added for
            // this ViewType.
            if (currView.ContainsKey(viewType))
            {
                view = currView[viewType];
            }
            else
            {
                var viewPath = config.path + "/" + config.name;
                GameObject temp = Resources.Load<GameObject>(viewPath);
                if (temp)
                {
                    temp = Instantiate(temp);

                    temp.name = config.name;
                    view = temp.AddComponent<V>();
                    currView.Add(viewType, view);
                }
                else
                {
                    // A missing prefab only logs and returns; nothing is cached, so the next open
                    // tries to load again.
                    Logger.LogError("未找到预设体");
                    return;
                }
            }

            // Layer, controller and data are applied on every open, so a reopened view gets the
            // new data; Open without a controller passes null.
            SetLayout(config.LayoutType, view.transform);

            view.SetController(control);

            view.SetData(data);
            view.Open();
        }

        private void CloseView(ViewType viewType)
        {
            if (!currView.ContainsKey(viewType))
            {
                return;
            }
            var view = currView[viewType];
            view.Close();
        }

        public static void Init()
        {
            // A repeat call destroys the old instance; the new one starts with an empty view
            // cache.
            if (_Ins != null)
            {
                Destroy(_Ins.gameObject);
            }
            _Ins = new GameObject("[ ViewManager ]").AddComponent<ViewManager>();
            Transform mangerTrans = FindObjectOfType<ProjectManager>().transform.Find("Gengxin");
            // Layers are added in enum order as siblings, and uGUI draws later siblings above
            // earlier ones.
            foreach (LayoutType item in Enum.GetValues(typeof(LayoutType)))
            {
                GameObject temp = new GameObject(item.ToString());
                RectTransform trans = temp.AddComponent<RectTransform>();
                temp.transform.SetParent(mangerTrans);
                trans.anchorMax = Vector2.one;
                trans.anchorMin = Vector2.zero;
                trans.sizeDelta = Vector2.zero;
                UnityExpand.ResetTrans(temp.transform);
                _Ins._Layout.Add(item, temp.transform);
            }
        }

        public static void Open<T>(ViewType viewType,ControllerBase control) where T : ViewBase
        {
            _Ins.OpenView<T>(viewType, control, null);
        }

        public static void Open<T>(ViewType viewType, object data = null) where T : ViewBase
        {
            _Ins.OpenView<T>(viewType, null, data);
        }

        public static void Open<T>(ViewType viewType,ControllerBase control, object data) where T : ViewBase
        {
            _Ins.OpenView<T>(viewType,control, data);
        }

        public static void Close(ViewType viewType)
        {
            _Ins.CloseView(viewType);
        }

        public static T GetViewBase<T>(ViewType viewType) where T : ViewBase
        {
            return GetViewBase(viewType) as T;
        }

        public static ViewBase GetViewBase(ViewType viewType)
        {
            // Indexes directly, so a type never opened throws KeyNotFoundException.
            return _Ins.currView[viewType];
        }

        public static void SetLayout(LayoutType layoutType, Transform trans)
        {
            if (!_Ins._Layout.ContainsKey(layoutType))
            {
                return;
            }

            trans.SetParent(_Ins._Layout[layoutType]);
            UnityExpand.ResetTrans(trans);
            trans.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

            // Views configured for the Close layer are parented there and deactivated.
            if (layoutType == LayoutType.Close)
            {
                trans.gameObject.SetActive(false);
            }
        }

        public static void EnterMain()
        {
            foreach (KeyValuePair<ViewType, ViewBase> temp in _Ins.currView)
            {
                // Every cached view except EnterGame is closed, including views already closed.
                if (temp.Key != ViewType.EnterGame)
                {
                    temp.Value.Close();
                }
            }
        }

        /// <summary>
        /// 横竖屏
        /// </summary>
        /// <param name="dirType"></param>
        public static void SetScreenDirection(ScreenDirType dirType)
        {
            // Landscape uses the longer reference side as width, and portrait swaps the two; e.g.
            // a reference of 1080x1920 becomes 1920x1080 in landscape.
            ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;

            // The scaler and the long and short sides are captured on the first call only, so
            // later swaps do not change them.
            if (canvasScaler == null)
            {
                canvasScaler = FindObjectOfType<ProjectManager>().transform.Find("Gengxin").GetComponent<CanvasScaler>();
                Vector2 temp = canvasScaler.referenceResolution;
                screenWidth = (temp.x > temp.y ? temp.x : temp.y);
                screenHeight = (temp.x < temp.y ? temp.x : temp.y);
            }

            if (dirType == ScreenDirType.Landscape)
            {
                canvasScaler.referenceResolution = new Vector2(screenWidth, screenHeight);
            }
            else
            {
                orientation = ScreenOrientation.Portrait;
                canvasScaler.referenceResolution = new Vector2(screenHeight, screenWidth);
            }
            Screen.orientation = orientation;
        }
    }
}
