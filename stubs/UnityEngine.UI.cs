// Stand-in for Unity's UI (UnityEngine.UI): a slider and a text that only hold what they show.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
