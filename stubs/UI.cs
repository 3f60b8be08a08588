/*
 * Stand-in for UnityEngine.UI (Image, Text, Slider, Button and SpriteState keep their values),
 * UnityEngine.SceneManagement (LoadScene builds the named scene from the host's table at the end
 * of the frame), UnityEngine.Events (UnityAction) and UnityEngine.EventSystems (EventTrigger: the
 * host's touches reach its callbacks as pointer down, drag and up).
 */
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Button : Behaviour
    {
        public SpriteState spriteState;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
        public Events.UnityAction onPointerDown, onDrag, onPointerUp;
    }
}
