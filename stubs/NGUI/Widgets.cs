// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIInput, UIProgressBar/UISlider, UIAtlas, UIRoot, UIButtonScale, UIPlaySound): plain components holding the values the game sets and reads; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public int depth { get; set; }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public Color color { get; set; } = Color.white;
    /// <summary>
    /// The alpha here is its own value and leaves color untouched, unlike NGUI, where a widget's
    /// alpha reads and writes the alpha channel of its color.
    /// </summary>
    public override float alpha { get; set; } = 1;

    /// <summary>There is no art, so no native size to snap to: the size stays.</summary>
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
    public bool applyGradient { get; set; }
    public Color gradientTop { get; set; } = Color.white;
    public Color gradientBottom { get; set; } = Color.white;
    public Color effectColor { get; set; } = Color.black;
}

public abstract class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
    public UIAtlas atlas { get; set; }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
}

public class UIPanel : UIRect
{
    public int depth { get; set; }
    public int sortingOrder { get; set; }
    /// <summary>
    /// The alpha is stored as given, with no clamp, unlike NGUI's UIPanel, which keeps it within
    /// 0..1.
    /// </summary>
    public override float alpha { get; set; } = 1;
}

public class UIInput : MonoBehaviour
{
    public string value { get; set; } = "";
    public bool isSelected { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1;

    /// <summary>Kept within 0..1 as NGUI does.</summary>
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
}

public class UIAtlas : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
}

public class UIButtonScale : MonoBehaviour
{
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
}

public class UIPlaySound : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, Custom, OnEnable, OnDisable }

    public AudioClip audioClip;
    public Trigger trigger = Trigger.OnClick;
    public float volume = 1f;
    public float pitch = 1f;
}
