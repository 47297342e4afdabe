/*
 * Base for controllers that open and look up views through ViewManager, passing themselves as the
 * view's controller, and that keep their own name-to-model registry.
 */
using System.Collections.Generic;

namespace CSharpProject
{
    public abstract class ControllerBase
    {
        public MainModel _mainModel
        {
            get
            {
                return MainModel.Ins;
            }
        }

        public abstract void Awake();

        private Dictionary<string, ModelBase> models = new Dictionary<string, ModelBase>();

        public ControllerBase()
        {
            // Awake runs inside the base constructor, so a subclass's Awake runs before that
            // subclass's constructor body; field initializers have already run by then.
            Awake();
        }

        public void OpenView<T>(ViewType viewType) where T : ViewBase
        {
            ViewManager.Open<T>(viewType, this);
        }

        public void OpenView<T>(ViewType viewType ,object data) where T : ViewBase
        {
            ViewManager.Open<T>(viewType,this,data);
        }

        public T GetView<T>(ViewType viewType) where T :ViewBase
        {
            return ViewManager.GetViewBase<T>(viewType);
        }

        public ViewBase GetView(ViewType viewType)
        {
            return ViewManager.GetViewBase(viewType);
        }

        /// <summary>
        /// A name already registered keeps its first model and the stored one is returned, so the
        /// passed model may be ignored.
        /// </summary>
        public ModelBase RegisterModel(string modelName,ModelBase modelBase)
        {
            if(!models.ContainsKey(modelName))
            {
                models.Add(modelName, modelBase);
            }

            return models[modelName];
        }

        public ModelBase GetModel(string modelName)
        {
            if(models.ContainsKey(modelName))
            {
                return models[modelName];
            }
            return null;
        }
    }
}
