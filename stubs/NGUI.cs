// Stand-in for the NGUI toolkit's widgets: not the toolkit. Only what the scripts use: a label's text and
// a sprite's fill amount, kept within 0..1 as the toolkit keeps it.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    float fill;
    public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
}
