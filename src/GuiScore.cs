/*
 * Fills one row of a score list by writing rank, name and points into three child GUITexts found
 * by name in Start, and shows the row in yellow when it belongs to the local player.
 */
using UnityEngine;
using Assets.GalvaTix.scripts;

public class GuiScore : MonoBehaviour
{
    private GUIText rank;
    private GUIText guiName;
    private GUIText points;

    void Start()
    {
        GUIText[] allTexts = GetComponentsInChildren<GUIText>();
        foreach (GUIText t in allTexts)
        {
            if (t.name.Equals("arank"))
            {
                this.rank = t;
            }
            else if (t.name.Equals("bname"))
            {
                this.guiName = t;
            }
            else if (t.name.Equals("cpoints"))
            {
                this.points = t;
            }
        }
        // UpdateText uses all three fields without checks, so they must all be found here.
        if (this.rank == null || this.guiName == null || this.points == null)
        {
            Debug.LogWarning("GuiScore: couldn't find all required GUITexts, be sure to add 3 GUITexts named \"arank, bname and cpoints\"");
            return;
        }
        this.rank.text = string.Empty;
        this.guiName.text = string.Empty;
        this.points.text = string.Empty;
    }

    public void UpdateText(int rank, string name, string playerId, int points)
    {
        // The row is the local player's when playerId matches the id saved in PlayerPrefs; every
        // other row is set to white, so a reused row loses an earlier highlight.
        if (playerId.Equals(PlayerPrefs.GetString(Constants.PLAYER_PREVS_ID)))
        {
            this.rank.color = Color.yellow;
            this.guiName.color = Color.yellow;
            this.points.color = Color.yellow;
        }
        else
        {
            this.rank.color = Color.white;
            this.guiName.color = Color.white;
            this.points.color = Color.white;
        }
        this.rank.text = rank + string.Empty;
        this.guiName.text = name;
        this.points.text = points + string.Empty;
    }
}
