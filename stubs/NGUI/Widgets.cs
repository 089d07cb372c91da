// Stand-in for NGUI's widgets: panels, sprites, labels and textures with alpha, colour, size and depth;
// atlases that know their sprites' sizes; toggles that call their listeners; buttons that can be disabled.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIPanel : UIRect
{
    float fAlpha = 1f;
    public int depth;

    public override float alpha { get { return fAlpha; } set { fAlpha = value; } }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;

    /// <summary>Gives the widget the size that its sprite has in the atlas.</summary>
    public void MakePixelPerfect()
    {
        UISpriteData sprite = atlas == null ? null : atlas.GetSprite(spriteName);
        if (sprite == null) return;
        width = sprite.width;
        height = sprite.height;
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget
{
}

public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string strName)
    {
        foreach (UISpriteData sprite in spriteList)
        {
            if (sprite.name == strName) return sprite;
        }
        return null;
    }
}

/// <summary>A method of a behaviour that a widget calls, as set in the inspector.</summary>
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (target) target.SendMessage(methodName);
    }
}

public class UIToggle : MonoBehaviour
{
    bool bValue;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>A change made while the toggle is on screen calls the onChange listeners.</summary>
    public bool value
    {
        get { return bValue; }
        set
        {
            if (bValue == value) return;
            bValue = value;
            if (!gameObject.activeInHierarchy) return;
            foreach (EventDelegate listener in onChange) listener.Execute();
        }
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}
