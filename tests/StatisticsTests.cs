/*
 * Drives a gravity-free kite at a fixed velocity through two recorded flights, then checks the
 * global statistics and the distance text. The first 50-frame flight sets every statistic, and a
 * 25-frame flight then lowers only the shortest flight.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StatisticsTests : GameTest
{
    [Fact]
    public void AFlightIsRecordedKeptInPlayerPrefsAndRead()
    {
        RecordStats record = null;
        ReadDistanceStatistic read = null;
        Scene(() =>
        {
            Rigidbody2D kite = Add<Rigidbody2D>("Kite");
            // Without gravity the velocity stays (3, -4), so the speed stays 5 and the downward
            // rate stays 4.
            kite.gravityScale = 0;
            kite.velocity = new Vector2(3, -4);
            record = Add<RecordStats>("Record");
            record.RepresentativePlayer = kite;
            read = new GameObject("Distance", typeof(Text), typeof(ReadDistanceStatistic)).GetComponent<ReadDistanceStatistic>();
            Host.Set(read, "_recordStats", record);
            Host.Set(read, "_statistic", RecordStats.Statistic.DistanceTraveled);
        });
        record.StartRecording();
        Frames(50);
        record.StopRecording();
        read.OnRoundFinished();

        // The expected distances are that speed 5 and downward rate 4, each divided by 4.5; the
        // flight length asserted below is 1.
        Assert.Equal(5 / 4.5f, RecordStats.GetGlobalStatistic(RecordStats.Statistic.DistanceTraveled), 3);
        Assert.Equal(4 / 4.5f, RecordStats.GetGlobalStatistic(RecordStats.Statistic.DistanceFallen), 3);
        Assert.Equal(5, RecordStats.GetGlobalStatistic(RecordStats.Statistic.MaxSpeed), 3);
        Assert.Equal(1, RecordStats.GetGlobalStatistic(RecordStats.Statistic.ShortestFlight), 3);
        Assert.Equal(1, RecordStats.GetGlobalStatistic(RecordStats.Statistic.LongestFlight), 3);
        // N0 rounds to whole numbers, so the expected text is "0km (+ 1m)".
        Assert.Equal($"{0:N0}km (+ {1:N0}m)", read.GetComponent<Text>().text);

        record.StartRecording();
        Frames(25);
        record.StopRecording();
        // Half as many frames gives a flight of 0.5, which becomes the new shortest flight while
        // the longest stays 1.
        Assert.Equal(0.5f, RecordStats.GetGlobalStatistic(RecordStats.Statistic.ShortestFlight), 3);
        Assert.Equal(1, RecordStats.GetGlobalStatistic(RecordStats.Statistic.LongestFlight), 3);
        // MaxSpeed has no recent value, so asking for one throws.
        Assert.Throws<ArgumentException>(() => record.GetRecentStatistic(RecordStats.Statistic.MaxSpeed));
    }
}
