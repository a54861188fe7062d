// Stand-in for the Unity engine's UI (UnityEngine.UI): Button, Text, Image and RawImage holding what
// they show; the host clicks a Button by invoking its onClick.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        [SerializeField] string value = "";

        // As in Unity, null reads back as "".
        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] float fill = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }
}
