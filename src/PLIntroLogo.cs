/*
 * Fades a logo sprite in from transparent black to white over two seconds.
 */
using UnityEngine;

public class PLIntroLogo : MonoBehaviour
{
    private float timeAlive;
    public UISprite MySprite;

    private void Update()
    {
        this.timeAlive += Time.deltaTime;
        // The alpha is (t/2)^6, clamped at 1 once t reaches 2 seconds. At 1 second it is 0.5^6,
        // about 0.016, so most of the fade happens near the end.
        this.MySprite.alpha = Mathf.Pow(Mathf.Clamp01(this.timeAlive * 0.5f), 6f);
        this.MySprite.color = Color.Lerp(new Color(0.0f, 0.0f, 0.0f, 0.0f), Color.white, this.MySprite.alpha);
    }
}
