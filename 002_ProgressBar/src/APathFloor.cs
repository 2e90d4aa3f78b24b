/*
 * Drives one floor tile's look: each state method recolours the Floor image, and the other methods
 * write a step, cost or position into its labels. The component keeps no state of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class APathFloor : MonoBehaviour
{
    public Text MoveStep;
    public Image Floor;
    public Text MovePos;

    public void SetMove(int step)
    {
        MoveStep.text = step.ToString();
    }

    public void Setstate()
    {
        // A fixed tint at half opacity; Atk uses another tint at the same 0.5 alpha.
        Floor.color = new Color(71f / 255, 214f / 255, 89f / 255, 0.5f);
    }

    public void SetStart()
    {
        Floor.color = Color.white;
    }

    public void SetCost(int cost)
    {
        // Writes into the same MoveStep label as SetMove, so whichever runs last is what shows.
        MoveStep.text = cost + string.Empty;
    }

    public void SetPos(int x,int y)
    {
        // x and y are joined with no separator, so (3, 12) shows as "312".
        MovePos.text = x + string.Empty + y;
    }

    public void Wall()
    {
        Floor.color = Color.yellow;
    } 

    public void Road()
    {
        Floor.color = Color.green;
    }

    public void Atk()
    {
        Floor.color = new Color(1,69f / 255, 69f / 255, 0.5f);
    }

    public void StartState()
    {
        Floor.color = Color.blue;
    }

    public void TargetState()
    {
        Floor.color = Color.red;
    }

    
}
