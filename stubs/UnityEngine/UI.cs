// Stand-in for Unity's engine: the UI components and UnityEvent that the scripts use. There is no
// renderer: the components keep what the scripts set.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(0.19607843f, 0.19607843f, 0.19607843f);
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> mCalls = new List<UnityAction>();
        public void AddListener(UnityAction call) { mCalls.Add(call); }
        public void Invoke() { foreach (UnityAction call in mCalls.ToArray()) call(); }
    }
}
