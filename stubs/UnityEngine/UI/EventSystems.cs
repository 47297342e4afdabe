// Stand-in for the engine's UnityEngine.EventSystems (EventSystem, event data, pointer handler interfaces): plain, there is no screen to cast rays on; clicks come from EngineHost.Tap.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }

        internal EventSystem eventSystem { get; private set; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>The first active, enabled event system.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (GameObject go in World.Objects)
                {
                    EventSystem es = go.GetComponent<EventSystem>();
                    if (es != null && es.isActiveAndEnabled)
                    {
                        return es;
                    }
                }
                return null;
            }
        }

        /// <summary>Nothing is drawn, so no ray hits anything: the list is left empty.</summary>
        public void RaycastAll(PointerEventData eventDataCurrentPosition, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }

        /// <summary>No pointer hovers over a headless screen.</summary>
        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}
