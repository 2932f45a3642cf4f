/*
 * Plays the title ambience on start. It then asks the loader for the main menu after 10 seconds or
 * on a click.
 */
using UnityEngine;

public class PLIntro : MonoBehaviour
{
    private float LifeTime;
    private bool LevelLoadRequestMade;

    private void Start()
    {
        PLMusic.Instance.PlayMusic("titlemenu_ui_ambience", false, false);
    }

    private void Update()
    {
        this.LifeTime += Time.deltaTime;
        // && binds tighter than ||, so the timeout applies even when no input instance exists. The
        // flag keeps the load request to one, since later frames still meet the condition.
        if (this.LifeTime > 10.0 || PLInput.Instance != null && PLInput.Instance.GetButton(PLInput.EInputActionName.click))
        {
            if (this.LevelLoadRequestMade)
                return;
            this.LevelLoadRequestMade = true;
            PLLoader.Instance.LoadThis(new PLLoadRequest(PLGlobal.MainMenuLevelID));
        }
    }
}
