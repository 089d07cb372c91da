/// <summary>
/// One cell of the board: its row-major index and the die standing on it, if any.
/// </summary>
public class Floor : SelectableObj
{
    public int idx;
    public DiceManager curDice;
}
