/*
 * Base for screens. Open runs OnAwake once on first use and OnOpen on each showing. Close runs
 * OnClose and hands the transform to ViewManager. Callers set the data and the controller
 * beforehand.
 */
using Beebyte.Obfuscator;
using UnityEngine;

namespace CSharpProject
{
    public abstract class ViewBase : MonoBehaviour
    {
        private ControllerBase _controller;
        private bool isAwake;

        protected object _data;

        protected abstract void OnAwake();
        protected abstract void OnOpen();
        protected abstract void OnClose();

        protected MainModel _mainModel
        {
            get
            {
                // Needs SetController to have run, since _controller is set only there.
                return _controller._mainModel;
            }
        }

        public void Open()
        {
            if (!isAwake)
            {
                isAwake = true;
                OnAwake();
                OnOpen();
            }
            // On a first Open while inactive, OnOpen runs twice: once after OnAwake and again
            // after activation.
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
                OnOpen();
            }
        }

        protected ModelBase GetModel(string modelName)
        {
            return _controller.GetModel(modelName);
        }

        public void SetController(ControllerBase controllerBase)
        {
            this._controller = controllerBase;
        }

        public void SetData(object data)
        {
            this._data = data;
        }
        [SkipRename]
        public void Close()
        {
            OnClose();
            ViewManager.SetLayout(LayoutType.Close, transform);
        }
    }

}
