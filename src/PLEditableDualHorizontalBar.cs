/*
 * Drives a two-part horizontal bar that splits 100% between a left and a right share. The value is
 * read through MyGetValueFunction and written back through the owning screen's OnEditValue.
 */
using UnityEngine; 

public class PLEditableDualHorizontalBar
{
    public PLEditableDualHorizontalBar(PLUIScreen inScreen)
    {
        this.MyScreen = inScreen;
    }

    /// <summary>
    /// Rounds up to the next tenth and limits the result to 0.1..0.9, so neither side is ever
    /// empty. For example, 0.43 gives 0.5, 0.02 gives 0.1 and 0.95 gives 0.9.
    /// </summary>
    private float ApplyStepping(float inFloat)
    {
        return Mathf.Clamp(Mathf.CeilToInt(inFloat * 10f) / 10f, 0.1f, 0.9f);
    }
    
    public void OnInput(Vector2 mousePos)
    {
        Rect uirectOfWidget = this.MyScreen.GetUIRectOfWidget(this.BarOverSprite);
        // The value is re-read on every call, so MyGetValueFunction must be set first; an unset
        // delegate throws here.
        this.MyValue = this.ApplyStepping(this.MyGetValueFunction.Invoke());
        this.BarOverFilledSpriteLeft.fillAmount = this.MyValue;
        this.BarOverFilledSpriteRight.fillAmount = 1f - this.MyValue;
        this.BarLeftLabel.text = Mathf.RoundToInt(100f * this.MyValue).ToString() + "%";
        this.BarRightLabel.text = Mathf.RoundToInt(100f * (1f - this.MyValue)).ToString() + "%";
        this.BarOverFilledSpriteLeft.color = this.LeftColor;
        this.BarOverFilledSpriteRight.color = this.RightColor;
        // While the mouse is over the bar and the screen captures it, the labels preview the
        // stepped value under the cursor. Holding click commits that value each frame and clears
        // mouseUpFrame.
        if (PLUIScreen.PointWithinUIRect(mousePos, uirectOfWidget) && MyScreen.IsCapturingMouse)
        {
            float inValue = this.ApplyStepping((mousePos.x - uirectOfWidget.x) / uirectOfWidget.width);
            this.BarLeftLabel.text = Mathf.RoundToInt(100f * inValue).ToString() + "%";
            this.BarRightLabel.text = Mathf.RoundToInt(100f * (1f - inValue)).ToString() + "%";
            if (PLInput.Instance.GetButton(PLInput.EInputActionName.click))
            {
                this.MyValue = inValue;
                this.MyScreen.OnEditValue(this);
                this.MyScreen.mouseUpFrame = false;
            }
        }
        else
        {
            this.BarOverSprite.color = Color.white;
        }
    }

    public UISprite BarOverFilledSpriteLeft;

    public UISprite BarOverFilledSpriteRight;

    public UISprite BarOverSprite;

    public UILabel BarLeftLabel;

    public UILabel BarRightLabel;

    public Color LeftColor = new Color(0f, 1f, 1f, 1f);

    public Color RightColor = new Color(1f, 1f, 0f, 1f);

    public PLUIScreen MyScreen;

    public float MyValue;

    public PLEditableDualHorizontalBar.GetValueDel MyGetValueFunction;

    public delegate float GetValueDel();
}
