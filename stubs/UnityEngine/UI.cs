// Part of the plain stand-in for the Unity engine.
namespace UnityEngine.UI {
    public class Image : MonoBehaviour {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems {
    public interface IEndDragHandler {
        void OnEndDrag ( PointerEventData eventData );
    }

    public class PointerEventData {
        public Vector2 pressPosition;
        public Vector2 position;
    }
}
