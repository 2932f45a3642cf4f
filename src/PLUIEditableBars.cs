/*
 * Two input-driven bar widgets that a PLUIScreen calls each time it processes input, with OnInput
 * doing both drawing and editing. PLUIEditableHorizontalBar reads its value through
 * MyGetValueFunction, shows it as a fill and a percentage, previews the value under the cursor,
 * and commits it while click is held. PLUIEditableReactorEditBar sizes itself from the ship's
 * conduit usage, marks its limit with a triangle, and sets that limit on click. Both report
 * changes through MyScreen.OnEditValue, and both call their getter delegates unchecked, so those
 * must be assigned before the first OnInput.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class PLUIEditableHorizontalBar
{
    public UISprite BarOverFilledSprite;
    public UISprite BarOverFilledPreviewSprite;
    public UISprite BarOverSprite;
    public UILabel BarLabel;
    public PLUIScreen MyScreen;
    public float MyValue;
    public PLUIScreen.GetFloatValue MyGetValueFunction;
    public Color ZeroColor = new Color(0.6f, 0f, 0f, 1f);
    public Color FullColor = new Color(0f, 0.5f, 0f, 1f);
    public PLUIEditableHorizontalBar(PLUIScreen inScreen)
    {
        this.MyScreen = inScreen;
    }
    private float ApplyStepping(float inFloat)
    {
        // Rounds up to the next tenth, e.g. 0.43 gives CeilToInt(4.3) = 5, so 0.5.
        return Mathf.CeilToInt(inFloat * 10f) / 10f;
    }
    public void OnInput(Vector2 mousePos, bool inCapturingMouse)
    {
        Rect uiRectOfWidget = this.MyScreen.GetUIRectOfWidget(this.BarOverSprite);
        float value = this.ApplyStepping(this.MyGetValueFunction());
        this.MyValue = value;
        this.BarOverFilledSprite.fillAmount = this.MyValue;
        // The label shows twice the fraction, so a value of 0.5 reads 100% and a full bar reads
        // 200%.
        this.BarLabel.text = Mathf.RoundToInt(200f * this.MyValue).ToString() + "%";
        // Color.Lerp clamps its factor, so every value up to 0.5 stays FullColor and only 0.5 to 1
        // blends toward ZeroColor, e.g. 0.75 is halfway.
        this.BarOverFilledSprite.color = Color.Lerp(this.FullColor, this.ZeroColor, (this.MyValue - 0.5f) * 2f);
        if (PLUIScreen.PointWithinUIRect(mousePos, uiRectOfWidget) && inCapturingMouse)
        {
            // Cursor position as a fraction of the bar width, e.g. rect x 100, width 200, mouse x
            // 150 gives 0.25, stepped to 0.3.
            float num = this.ApplyStepping((mousePos.x - uiRectOfWidget.x) / uiRectOfWidget.width);
            this.BarOverFilledPreviewSprite.fillAmount = num;
            this.BarLabel.text = Mathf.RoundToInt(200f * num).ToString() + "%";
            // Dims the committed fill 75% toward black so the preview stands out.
            this.BarOverFilledSprite.color = Color.Lerp(this.BarOverFilledSprite.color, Color.black, 0.75f);
            this.BarOverFilledPreviewSprite.color = Color.Lerp(this.FullColor, this.ZeroColor, (num - 0.5f) * 2f);
            this.BarOverSprite.color = Color.Lerp(this.BarOverFilledPreviewSprite.color, Color.white, 0.5f);
            // GetButton is true while the button is held, so dragging keeps updating, but the
            // screen hears only about actual changes.
            if (PLInput.Instance.GetButton(PLInput.EInputActionName.click))
            {
                if (this.MyValue != num)
                {
                    this.MyValue = num;
                    this.MyScreen.OnEditValue(this);
                }
                this.MyScreen.mouseUpFrame = false;
            }
        }
        else
        {
            this.BarLabel.text = Mathf.RoundToInt(200f * this.MyValue).ToString() + "%";
            this.BarOverSprite.color = Color.white;
            this.BarOverFilledPreviewSprite.fillAmount = 0f;
            return;
        }
    }
}

public class PLUIEditableReactorEditBar
{
    public UITexture BarBG;
    public UITexture BarInnerBG;
    public UITexture BarUsage;
    public UITexture BarLimitTriangle;
    public PLUIScreen MyScreen;
    public float MyLimit;
    public int MyID;
    public PLEngineerReactorScreen.GetPowerLevel MyGetValueFunction;
    public PLEngineerReactorScreen.GetPowerUsageLevel MyGetUsageValueFunction;
    public Color ZeroColor = new Color(0.6f, 0f, 0f, 1f);
    public Color FullColor = new Color(0f, 0.5f, 0f, 1f);
    public PLUIEditableReactorEditBar(PLUIScreen inScreen)
    {
        this.MyScreen = inScreen;
    }
    public static float ApplyStepping(float inFloat)
    {
        // Steps of 1/25 rounded up, e.g. 0.41 gives CeilToInt(10.25) = 11, so 0.44.
        return Mathf.CeilToInt(inFloat * 25f) / 25f;
    }
    public void OnInput(Vector2 mousePos, float maxConduitInput, bool inCapturingMouse)
    {
        Rect uiRectOfWidget = this.MyScreen.GetUIRectOfWidget(this.BarBG);
        this.MyLimit = PLUIEditableReactorEditBar.ApplyStepping(this.MyGetValueFunction(this.MyID));
        float value = this.MyGetUsageValueFunction(this.MyID);
        float num = 0f;
        if (this.MyScreen.MyScreenHubBase.OptionalShipInfo != null)
        {
            // This conduit's maximum usage relative to maxConduitInput; with no ship info the bar
            // collapses to zero width.
            num = this.MyScreen.MyScreenHubBase.OptionalShipInfo.MyStats.GetMaxUsageOfConduitID(this.MyID) / maxConduitInput;
        }
        num = Mathf.Clamp01(num);
        // Bar width is at most 300, e.g. a fraction of 0.5 gives 150, with the inner background
        // 146.
        float num2 = num * 300f;
        int height = 50;
        this.BarBG.width = (int)num2;
        this.BarInnerBG.width = this.BarBG.width - 4;
        this.BarUsage.width = (int)(num2 * value);
        if (this.BarLimitTriangle.cachedTransform != null)
        {
            // Places the triangle at the limit's share of the bar width, shifted 8 to the left.
            this.BarLimitTriangle.cachedTransform.localPosition = new Vector3(num2 * this.MyLimit - 8f, 12f, 0f);
        }
        if (PLUIScreen.PointWithinUIRect(mousePos, uiRectOfWidget) && inCapturingMouse && PLInput.Instance.GetButton(PLInput.EInputActionName.click))
        {
            // Measures against the drawn width num2, not the rect width, e.g. 60 past the rect's
            // left edge on a 150-wide bar gives 0.4.
            float num3 = PLUIEditableReactorEditBar.ApplyStepping((mousePos.x - uiRectOfWidget.x) / num2);
            if (this.MyLimit != num3)
            {
                this.MyLimit = num3;
                this.MyScreen.OnEditValue(this, true);
            }
        }
        this.BarBG.height = height;
        this.BarInnerBG.height = height - 4;
        this.BarUsage.height = height;
        if (this.MyScreen.MyScreenHubBase.OptionalShipInfo != null && this.MyScreen.MyScreenHubBase.OptionalShipInfo.IsReactorTempCritical())
        {
            // Flashes with a half-second period: full red for the first quarter second, 80% red
            // for the rest.
            if (Time.time % 0.5f < 0.25f)
            {
                this.BarBG.color = Color.red;
                this.BarUsage.color = Color.red;
                return;
            }
            this.BarBG.color = Color.red * 0.8f;
            this.BarUsage.color = Color.red * 0.8f;
            return;
        }
        else
        {
            this.BarBG.color = PLUIScreen.UI_PoweredBlue;
            this.BarUsage.color = PLUIScreen.UI_PoweredBlue;
            return;
        }
    }
}
