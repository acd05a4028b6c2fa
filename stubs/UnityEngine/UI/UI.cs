// A plain stand-in for Unity's UI components, which are not on this machine: they only carry data.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount = 1f;
    }
}
