/*
 * Draws three stats as horizontal bars whose widths scale linearly between statsMin and statsMax.
 * On Start it registers itself with the assigned JobItemScrollList, and updateStats resizes all
 * three bars.
 */
using UnityEngine;

public class StatsPanel : MonoBehaviour {

    public float statsMax = 10f;
    public float statsMin;

    public JobItemScrollList selectedItemsScrollList;

    public int barWidth = 400;
    public RectTransform barT;
    public RectTransform barB;
    public RectTransform barK;


    void Start() {
        // register this StatsPanel with the JobItemScrollList so it can show stats through this StatsPanel
        selectedItemsScrollList.SetStatsPanel(this);
    }
    public void updateStats(float t, float b, float k) {
        
        // Example: with statsMin 0, statsMax 10 and barWidth 400, t = 7 gives 0.7 × 400 = 280
        // units wide.
        barT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ((t - statsMin) / (statsMax - statsMin)) * barWidth);
        barB.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ((b - statsMin) / (statsMax - statsMin)) * barWidth);
        barK.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ((k - statsMin) / (statsMax - statsMin)) * barWidth);
    }
}
