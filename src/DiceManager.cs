using UnityEngine;
using System.Collections;

/// <summary>
/// A die. Opposite faces add up to 7, and value is the face turned toward the camera (-z), read
/// from diceObj's rotation. Roll turns it 90 degrees over its edge while it moves to the next cell,
/// Move slides it without turning; when the motion ends CanMove is true again, then the scene hears
/// OnAfterMove (roll) or OnAfterPush (push).
/// </summary>
public class DiceManager : SelectableObj
{
    public int boardIdx;
    public int level = 1;
    public GameObject diceObj;
    public float fMoveTime = 0.2f;
    [HideInInspector]
    public bool bSelected;

    private bool bMoving = false;

    // Face normals in the die's own space, by value (index 0 is 1): 1-6, 2-5 and 3-4 are opposite.
    private static readonly Vector3[] arrFaces = {
        new Vector3(0f, 0f, -1f), new Vector3(0f, 1f, 0f), new Vector3(1f, 0f, 0f),
        new Vector3(-1f, 0f, 0f), new Vector3(0f, -1f, 0f), new Vector3(0f, 0f, 1f) };
    // Between them these turns bring each face toward the camera.
    private static readonly Vector3[] arrTurns = {
        new Vector3(0f, 0f, 0f), new Vector3(90f, 0f, 0f), new Vector3(-90f, 0f, 0f),
        new Vector3(180f, 0f, 0f), new Vector3(0f, 90f, 0f), new Vector3(0f, -90f, 0f) };

    public int value
    {
        get { return ValueOf(diceObj.transform.rotation); }
    }

    static int ValueOf(Quaternion rotation)
    {
        int top = 1;
        float fNearest = float.MaxValue;
        for (int i = 0; i < arrFaces.Length; i++)
        {
            float z = (rotation * arrFaces[i]).z;
            if (z < fNearest)
            {
                fNearest = z;
                top = i + 1;
            }
        }
        return top;
    }

    public void SetValue(int number)
    {
        foreach (Vector3 vTurn in arrTurns)
        {
            Quaternion rotation = Quaternion.Euler(vTurn);
            if (ValueOf(rotation) == number)
            {
                diceObj.transform.rotation = rotation;
                return;
            }
        }
    }

    public void SetRandom()
    {
        SetValue(Random.Range(1, 7));
    }

    public void SetLv(int lv, int add)
    {
        level = lv + add;
    }

    public void SetSelected(bool bOn)
    {
        bSelected = bOn;
    }

    /// <summary>
    /// Copies an orientation and a level, as the preview die does for the selected one.
    /// </summary>
    public void Clone(Vector3 vEuler, int lv)
    {
        diceObj.transform.rotation = Quaternion.Euler(vEuler);
        SetLv(lv, 0);
    }

    public bool CanMove()
    {
        return !bMoving;
    }

    public void Roll(Defines.SLIDE eDir, Vector3 vPos)
    {
        // The axis lies in the board, square to the way the die goes, so the top face tips toward it.
        Vector3 vAxis = Vector3.zero;
        switch (eDir)
        {
            case Defines.SLIDE.Right: vAxis = new Vector3(0f, -1f, 0f); break;
            case Defines.SLIDE.Left: vAxis = new Vector3(0f, 1f, 0f); break;
            case Defines.SLIDE.Up: vAxis = new Vector3(1f, 0f, 0f); break;
            case Defines.SLIDE.down: vAxis = new Vector3(-1f, 0f, 0f); break;
        }
        StartCoroutine(ProcessMove(vPos, vAxis, true));
    }

    public void Move(Vector3 vPos)
    {
        StartCoroutine(ProcessMove(vPos, Vector3.zero, false));
    }

    /// <summary>
    /// Goes to vPos on the board plane (the die keeps its height) over fMoveTime, turning a quarter
    /// around vAxis when it rolls.
    /// </summary>
    IEnumerator ProcessMove(Vector3 vPos, Vector3 vAxis, bool bRoll)
    {
        bMoving = true;
        Vector3 vStart = transform.position;
        vPos.z = vStart.z;
        Quaternion startRot = diceObj.transform.rotation;
        float fPassed = 0f;
        while (fPassed < fMoveTime)
        {
            yield return null;
            fPassed += Time.deltaTime;
            float fRate = Mathf.Clamp01(fPassed / fMoveTime);
            transform.position = Vector3.Lerp(vStart, vPos, fRate);
            if (bRoll)
            {
                diceObj.transform.rotation = Quaternion.AngleAxis(90f * fRate, vAxis) * startRot;
            }
        }
        bMoving = false;

        PlayScene playScene = Defines.GameData.g_curScene as PlayScene;
        if (playScene)
        {
            if (bRoll) playScene.OnAfterMove();
            else playScene.OnAfterPush();
        }
    }
}
