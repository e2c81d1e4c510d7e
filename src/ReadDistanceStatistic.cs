/*
 * Shows the global statistic in kilometres and the recent one in metres. For example, 12300 and
 * 300 show as "12km (+ 300m)".
 */
using UnityEngine;

public class ReadDistanceStatistic : MonoBehaviour
{
    [SerializeField] private RecordStats _recordStats;
    [SerializeField] private RecordStats.Statistic _statistic;

    public void OnRoundFinished()
    {
        GetComponent<UnityEngine.UI.Text>().text = $"{(RecordStats.GetGlobalStatistic(_statistic) / 1000f):N0}km (+ {_recordStats.GetRecentStatistic(_statistic):N0}m)";
    }
}
