/*
 * Pages through tutorial screens: opening always starts at page 0, and each mouse release anywhere
 * advances one page and moves the current-page dot. Releasing on the last page closes the window,
 * and the play scene is notified through OnClosePop.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPop : WindowUI {
    public List<GameObject> listPage;
    public List<GameObject> listUnderDot;
    public GameObject spCurDot;

    int curIdx = 0;

    PlayScene playscene;

    public override void OnOpen()
    {
        
    }

    public override void Open()
    {
        SetPage(0);
        base.Open();
    }

    public override void OnClose()
    {
        if (!playscene)
            playscene = Defines.GameData.g_curScene as PlayScene;

        playscene.OnClosePop();
    }

    /// <summary>
    /// Activates only page newIdx. The dot moves only if a dot exists at that index and otherwise
    /// stays where it was.
    /// </summary>
    void SetPage(int newIdx)
    {
        curIdx = newIdx;

        for (int i = 0; i < listPage.Count; i++)
        {
            if (curIdx == i)
                listPage[i].SetActive(true);
            else
                listPage[i].SetActive(false);
        }

        for (int i = 0; i < listUnderDot.Count; i++)
        {
            if (curIdx == i)
                spCurDot.transform.position = listUnderDot[i].transform.position;
        }

    }

    void Update()
    {
        if(Input.GetMouseButtonUp(0))
        {
            NextPage();
        }
    }

    void NextPage()
    {
        // For example, with 3 pages, index 2 becomes 3, which is at least 3, so the window closes
        // instead of showing a page.
        ++curIdx;

        if (curIdx >= listPage.Count)
        {
            Close();
            return;
        }

        SetPage(curIdx);
    }
}
