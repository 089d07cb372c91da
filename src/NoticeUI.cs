/*
 * Shows a pop-in notice, either a number at a given position or a line of text, and animates it in
 * a coroutine with LeanTween and TweenAlpha before deactivating the object. The notice type picks
 * the animation: link and basic notices zoom in, shake and flash the screen, while other types
 * bounce, rise and fade. bProgress marks a running link or basic animation, so a new Set can stop
 * it first.
 */
using UnityEngine;
using System.Collections;

public class NoticeUI : MonoBehaviour {
    public UILabel lbBase;
    public UILabel lbNumber;
    public NOTICE_TYPE eType;
    /// <summary>
    /// Set only by the link and basic branch of Process.
    /// </summary>
    bool bProgress = false;
    Vector3 vTemp = Vector3.zero;

    public void Set(Vector3 vPos, int number)
    {
        gameObject.SetActive(true);

        // An x below -0.15 snaps to -60 times scaleX, and an x above 0.55 snaps to 420 times
        // scaleX. Values in between stay as given.
        if(vPos.x < -0.15f)
        {
            vPos.x = Defines.GameData.g_PlayData.scaleX * -60f;
        }
        else if (vPos.x > 0.55f)
        {
            vPos.x = Defines.GameData.g_PlayData.scaleX * 420f;
        }

        gameObject.transform.position = vPos;

        lbBase.alpha = 1f;
        lbNumber.text = number.ToString();

        if (eType == NOTICE_TYPE.NoticeLink)
        {
            if (UITweener.current != null)
                UITweener.current.ResetToBeginning();

            // For linked notices a running animation is stopped before restarting, so only one
            // runs at a time.
            if (bProgress)
                this.StopAllCoroutines();

            this.StartCoroutine(Process());
        }
        else
        {
            this.StartCoroutine(Process());
        }
    }

    public void Set(string strNotice)
    {
        gameObject.SetActive(true);
        lbBase.alpha = 1f;
        lbBase.text = strNotice;

        // A text notice always cuts short a running link or basic animation before starting again.
        if (bProgress)
            this.StopAllCoroutines();
        this.StartCoroutine(Process());
    }

    /// <summary>
    /// Pulses the number to v13 scale and back over 0.2 s. Process repeats the same pulse inline.
    /// </summary>
    IEnumerator ProcessNumber()
    {
        LeanTween.scale(lbNumber.gameObject, Defines.GameData.g_PlayData.v13, 0.1f);
        yield return new WaitForSeconds(0.1f);
        LeanTween.scale(lbNumber.gameObject, Vector3.one, 0.1f);
    }
    
    IEnumerator Process()
    {
        if(eType == NOTICE_TYPE.NoticeLink || eType == NOTICE_TYPE.NoticeBasic)
        {
            bProgress = true;

            // Starts at v40 scale and eases to one over 0.4 s. The 0.41 s wait lets that tween
            // finish before the shake.
            this.gameObject.transform.localScale = Defines.GameData.g_PlayData.v40;

            lbBase.alpha = 0f;
            TweenAlpha.Begin(this.gameObject, 0.2f, 1.0f, 0f);

            LeanTween.scale(this.gameObject, Vector3.one, 0.4f).setEase(LeanTweenType.easeInExpo);
            yield return new WaitForSeconds(0.41f);

            // The four shake offsets cancel on y (-0.025 + 0.05 - 0.025 = 0) and leave x 0.004
            // left of where the shake began.
            vTemp = this.gameObject.transform.position;
            vTemp.x += 0.025f;
            vTemp.y -= 0.025f;
            LeanTween.move(this.gameObject, vTemp, 0.1f).setEase(LeanTweenType.easeShake);

            LeanTween.scale(lbNumber.gameObject, Defines.GameData.g_PlayData.v13, 0.1f);

            // Flashes the screen white out and back in, 0.05 s each, while the number pulses.
            Defines.GameData.g_curScene.FlashOut(Color.white, 0.05f);
            yield return new WaitForSeconds(0.05f);
            Defines.GameData.g_curScene.FlashIn(Color.white, 0.05f);
            yield return new WaitForSeconds(0.05f);


            vTemp.x -= 0.05f;
            vTemp.y += 0.05f;
            LeanTween.move(this.gameObject, vTemp, 0.1f).setEase(LeanTweenType.easeShake);


            LeanTween.scale(lbNumber.gameObject, Vector3.one, 0.1f);

            yield return new WaitForSeconds(0.1f);

            vTemp.x += 0.0385f;
            vTemp.y -= 0.025f;
            LeanTween.move(this.gameObject, vTemp, 0.1f).setEase(LeanTweenType.easeShake);

            yield return new WaitForSeconds(0.1f);

            vTemp.x -= 0.0175f;
            LeanTween.move(this.gameObject, vTemp, 0.1f).setEase(LeanTweenType.easeShake);

            yield return new WaitForSeconds(1.0f);

            // Fades out over 1 s. The 1.1 s wait ensures the fade is done before the object is
            // deactivated.
            TweenAlpha.Begin(this.gameObject, 1.0f, 0f, 0f);
            yield return new WaitForSeconds(1.1f);

            this.gameObject.SetActive(false);
            bProgress = false;
        }
        else
        {
            // Other types bounce briefly, hold for 1.1 s, then rise 0.5 while fading over 2 s.
            // They never set bProgress.
            LeanTween.scale(this.gameObject, Defines.GameData.g_PlayData.v12, 0.1f);
            yield return new WaitForSeconds(0.1f);
            LeanTween.scale(this.gameObject, Vector3.one, 0.1f);

            yield return new WaitForSeconds(1.1f);

            LeanTween.moveY(this.gameObject, this.gameObject.transform.position.y + 0.5f, 2.0f).setEase(LeanTweenType.easeInExpo);
            TweenAlpha.Begin(this.gameObject, 2.0f, 0f, 0f);

            yield return new WaitForSeconds(2.1f);

            this.gameObject.SetActive(false);
        }
        
    }
}
