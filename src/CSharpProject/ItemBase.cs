/*
 * Base for list items: Init stores the owning view and then calls OnAwake, while Refresh only
 * replaces the held data object.
 */
using UnityEngine;

namespace CSharpProject
{
    public abstract class ItemBase : MonoBehaviour
    {
        protected ViewBase _view;
        protected object data;
        public void Init(ViewBase viewBase)
        {
            _view = viewBase;
            OnAwake();
        }
        public void Refresh(object obj)
        {
            data = obj;
        }

        public abstract void OnAwake();
    }

}
