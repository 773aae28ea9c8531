// Stand-in for Unity's UI, EventSystems and SceneManagement modules: written for this game, not Unity's code.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public Image image;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
    }

    public class StandaloneInputModule : Component
    {
        public bool forceModuleActive;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }

        public static Scene GetSceneAt(int index)
        {
            // The index is ignored; every call gives the scene Engine names, unlike Unity's
            // per-index lookup.
            return new Scene { name = Engine.SceneName };
        }
    }
}
