// Stand-in for the Unity engine: the UI's text, image and slider, and the event system. Nothing is
// drawn; the event system finds no UI element under a touch.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void Awake()
        {
            current = this;
        }

        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

// Namespaces that src/AdController.cs names and uses nothing from.
namespace UnityEngine.Events { }
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Purchasing { }
