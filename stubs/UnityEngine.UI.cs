// Stand-in for Unity's UI package (UnityEngine.UI): the texts, images, buttons and input field the
// game's screens hold.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    // Setting text updates the text component it shows through, as Unity's does.
    public class InputField : Behaviour
    {
        string value = "";
        public Text textComponent;
        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; if (textComponent != null) textComponent.text = this.value; }
        }
    }
}
