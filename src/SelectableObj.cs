using UnityEngine;

/// <summary>
/// Something on the board that the player can tap: a cell (Board) or a die (Dice).
/// </summary>
public class SelectableObj : MonoBehaviour
{
    public Defines.OBJ_TYPE eType = Defines.OBJ_TYPE.None;

    /// <summary>
    /// Called on the tapped object before the scene acts on the tap.
    /// </summary>
    public virtual void OnSelect()
    {
    }
}
