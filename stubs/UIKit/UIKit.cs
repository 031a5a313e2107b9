// Stand-in for the sprite UI kit the game's screens are built with (SpriteText, UIButton, panels,
// sliders, scroll lists, packed sprites). Nothing is drawn: each control keeps its text, value and
// state, and a button press calls its method as the kit does.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string Text = string.Empty;
    public Color Color = Color.white;

    public void SetColor(Color c)
    {
        Color = c;
    }
}

public class UIButton : MonoBehaviour
{
    public bool controlIsEnabled = true;
    public SpriteText spriteText;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = string.Empty;

    /// <summary>
    /// The label, kept on the button's SpriteText.
    /// </summary>
    public string Text
    {
        get { return spriteText.Text; }
        set { spriteText.Text = value; }
    }

    /// <summary>
    /// A tap: calls methodToInvoke on scriptWithMethodToInvoke while the control is enabled.
    /// </summary>
    public void Press()
    {
        if (controlIsEnabled && scriptWithMethodToInvoke != null)
        {
            Engine.Invoke(scriptWithMethodToInvoke, methodToInvoke, null);
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    public float Value;
}

public class UISlider : MonoBehaviour
{
    public float Value;
}

public class UITextField : MonoBehaviour
{
    public string Text = string.Empty;
}

public class UIPanel : MonoBehaviour
{
    public void BringIn()
    {
        gameObject.SetActive(true);
    }

    public void Dismiss()
    {
        gameObject.SetActive(false);
    }
}

public class UIPanelManager : MonoBehaviour
{
    public UIPanel initialPanel;
}

public class UIScrollList : MonoBehaviour
{
    public float ScrollPosition;

    /// <summary>
    /// Moves the list by the wheel amount, within its ends (0 to 1).
    /// </summary>
    public void ScrollWheel(float amount)
    {
        ScrollPosition = Mathf.Clamp(ScrollPosition + amount, 0f, 1f);
    }
}

public class PackedSprite : MonoBehaviour
{
    public float width = 1f;
    public float height = 1f;
    public string playingAnim = string.Empty;
    public float truncateTop = 1f, truncateBottom = 1f, truncateLeft = 1f, truncateRight = 1f;

    public void PlayAnim(int index)
    {
        playingAnim = index.ToString();
    }

    public void PlayAnim(string anim)
    {
        playingAnim = anim;
    }

    public void TruncateTop(float pct) { truncateTop = pct; }
    public void TruncateBottom(float pct) { truncateBottom = pct; }
    public void TruncateLeft(float pct) { truncateLeft = pct; }
    public void TruncateRight(float pct) { truncateRight = pct; }
}
