/*
 * Option window that shows the best score and toggles for sound and vibration, writing each change
 * to the profile and to PlayerPrefs. The toggles are inverted, so a checked toggle means the
 * setting is off. Closing plays a click and hands control back to the play scene.
 */
using UnityEngine;

public class OptionPopup : WindowUI {
    public UILabel lbScore;
    public UIToggle tgSound;
    public UIToggle tgVibe;

    PlayScene playscene;

    override public void Open()
    {
        if (!playscene)
            playscene = Defines.GameData.g_curScene as PlayScene;

        lbScore.text = Defines.MyProfile.profile.bestScore.ToString();

        // For example, profile bSound true sets the toggle to false, so the toggle shows unchecked
        // while sound is on.
        if (Defines.MyProfile.profile.bSound)
            tgSound.value = false;
        else
            tgSound.value = true;

        if (Defines.MyProfile.profile.bVibration)
            tgVibe.value = false;
        else
            tgVibe.value = true;

        base.Open();
    }

    /// <summary>
    /// The click sound is played before the base close runs.
    /// </summary>
    override public void Close()
    {
        if (!playscene)
            playscene = Defines.GameData.g_curScene as PlayScene;

        playscene.PlaySound(Defines.SND_TYPE.Click1);
        base.Close();
    }

    override public void OnClose()
    {
        if (!playscene)
            playscene = Defines.GameData.g_curScene as PlayScene;

        playscene.OnClosePop();
    }

    /// <summary>
    /// Stores 1 or 0 under gIdiom.strSound and saves immediately. It uses playscene as set by Open
    /// or Close.
    /// </summary>
    public void OnToggleSound()
    {
        Defines.MyProfile.profile.bSound = !tgSound.value;

        if (Defines.MyProfile.profile.bSound)
            PlayerPrefs.SetInt(Defines.GameData.gIdiom.strSound, 1);
        else
            PlayerPrefs.SetInt(Defines.GameData.gIdiom.strSound, 0);
        PlayerPrefs.Save();

        playscene.PlaySound(Defines.SND_TYPE.Click1);
    }

    public void OnToggleVibe()
    {
        // Unlike the sound toggle, this one plays the click before changing the setting.
        playscene.PlaySound(Defines.SND_TYPE.Click1);

        Defines.MyProfile.profile.bVibration = !tgVibe.value;

        if (Defines.MyProfile.profile.bVibration)
            PlayerPrefs.SetInt(Defines.GameData.gIdiom.strVibe, 1);
        else
            PlayerPrefs.SetInt(Defines.GameData.gIdiom.strVibe, 0);
        PlayerPrefs.Save();
    }
}
