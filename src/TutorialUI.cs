/*
 * Tutorial text box. Open sets the text and opens only when not already open, so the text can
 * change in place. Closing optionally plays a sound, and OnClose asks the play scene for the next
 * tutorial step.
 */
using UnityEngine;

public class TutorialUI : WindowUI {
    public UILabel lbText;
    public bool bSound = false;

    PlayScene playScene;
    BoxCollider coll;

    public void Open(string str)
    {
        if (!coll)
            coll = this.gameObject.GetComponent<BoxCollider>();

        lbText.text = str;

        if (!IsOpen())
        {
            base.Open();
        }
    }

    public override void Close()
    {
        if(!playScene)
            playScene = Defines.GameData.g_curScene as PlayScene;

        if(bSound)
            playScene.PlaySound(Defines.SND_TYPE.TutoStart);

        base.Close();
    }

    public override void OnClose()
    {
        // Relies on playScene having been assigned in Close.
        playScene.GoNextTutorial();
    }

    /// <summary>
    /// coll is assigned in Open(string), so this needs that call first. It switches the collider
    /// and bCloseOnTouch together.
    /// </summary>
    public void ToggleGoNext(bool bOn)
    {
        if(bOn)
        {
            coll.enabled = true;
            this.bCloseOnTouch = true;
        }
        else
        {
            coll.enabled = false;
            this.bCloseOnTouch = false;
        }
    }
}
