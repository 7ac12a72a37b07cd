/*
 * Win-screen component with two text labels and two integer reward fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEndWin : MonoBehaviour
{
    public Text txtGold;
    public Text txtDiamond;
    public int rewardGold;
    public int rewardDiamond;
}
