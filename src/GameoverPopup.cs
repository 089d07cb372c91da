/*
 * Shows the final score when the game ends and decides which continue prompts appear from the play
 * scene's remaining continues. The blinking ad prompt is animated every frame, and closing hands
 * control back to the play scene.
 */
using UnityEngine;
public class GameoverPopup : WindowUI {
    public UILabel lbAd;
    public UISprite spAd;
    public UILabel lbScore;
    public UILabel lbLastChance;

    PlayScene playscene;

    override public void Open()
    {
        if(!playscene)
            playscene = Defines.GameData.g_curScene as PlayScene;

        lbScore.text = playscene.totalScore.ToString();


        // With no continues left, the ad label and sprite are hidden. For example, leftContinue 0
        // hides both and 2 shows both.
        if (playscene.leftContinue == 0)
        {
            lbAd.gameObject.SetActive(false);
            spAd.gameObject.SetActive(false);
        }
        else
        {
            lbAd.gameObject.SetActive(true);
            spAd.gameObject.SetActive(true);
        }

        // The last-chance label appears only when exactly one continue remains.
        if (playscene.leftContinue == 1)
        {

            lbLastChance.gameObject.SetActive(true);
        }
        else
        {
            lbLastChance.gameObject.SetActive(false);
        }

        base.Open();
    }



    void Update()
    {
        // PingPong on Time.time moves alpha 0 to 1 to 0 in a two-second cycle. For example, at t =
        // 1.5 the alpha is 0.5.
        float a = Mathf.PingPong(Time.time, 1);
        lbAd.alpha = a;// 투명도 조절
        spAd.alpha = a;// 투명도 조절
    }

    public override void OnClose()
    {
        if (!playscene)
            playscene = Defines.GameData.g_curScene as PlayScene;

        playscene.OnClosePop();
    }
}
