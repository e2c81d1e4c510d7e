/*
 * Sums a flight's path length and fallen distance and tracks its top speed from a Rigidbody2D's
 * velocity each physics step between StartRecording and StopRecording. StopRecording folds these
 * into running totals and records stored in PlayerPrefs under the Statistic names. Distances are
 * divided by a compensation factor before they are saved or reported; speed and durations are not.
 */
using UnityEngine;
using System;

/// <summary>
/// Records the statistics of a flight:
/// 1. Record flying distance when in the air
/// 2. Record fall speed
/// 3. Save these stats in a persistent way between playthroughs
/// </summary>


public class RecordStats : MonoBehaviour
{
	private float _recentStatistics;
	private float _distanceTraveled;
	private float _distanceFallen;
	private float _maxSpeed;

	/// <summary>
	/// Time.time at StartRecording; StopRecording turns it into the duration.
	/// </summary>
	private float _flightStart;
	private float _flightDuration;
	[Tooltip("Player that actually records the stats")]
	public Rigidbody2D RepresentativePlayer;
	/// <summary>
	/// Divisor for distances: 45 raw units are stored as 10.
	/// </summary>
	public float RetardedScaleCompensation = 4.5f;
	public enum Statistic
	{
		DistanceTraveled,
		DistanceFallen,
		MaxSpeed,
		ShortestFlight,
		LongestFlight
	}
	private bool isRecording;

	public void StartRecording()
	{
		isRecording = true;
		_flightStart = Time.time;
	}

	public void StopRecording()
	{
		isRecording = false;
		_flightDuration = Time.time - _flightStart;
		AddToStat(Statistic.DistanceTraveled, _distanceTraveled / RetardedScaleCompensation);
		AddToStat(Statistic.DistanceFallen, _distanceFallen / RetardedScaleCompensation);
		ReplaceStatIfLarger(Statistic.MaxSpeed, _maxSpeed);
		// Defaulting to float.MaxValue lets the first recorded flight replace a missing value.
		ReplaceStatIfSmaller(Statistic.ShortestFlight, _flightDuration, float.MaxValue);
		ReplaceStatIfLarger(Statistic.LongestFlight, _flightDuration);
	}

	/// <summary>
	/// PlayerPrefs returns 0 for a key never written, including ShortestFlight before any flight.
	/// </summary>
	public static float GetGlobalStatistic(Statistic s)
	{
		return PlayerPrefs.GetFloat(s.ToString());
	}

	/// <summary>
	/// Only the two distances are available per run; the other statistics throw.
	/// </summary>
	public float GetRecentStatistic(Statistic s)
	{
		switch (s)
		{
			case Statistic.DistanceFallen:
				return _distanceFallen / RetardedScaleCompensation;
			case Statistic.DistanceTraveled:
				return _distanceTraveled / RetardedScaleCompensation;
			default:
				throw new System.ArgumentException("Statistic is not tracked for individual runs");
		}
	}

	private void AddToStat(Statistic s, float value, float initialValue = 0f)
	{
		string name = s.ToString();
		// Adds to the stored total, starting from initialValue when the key is absent.
		PlayerPrefs.SetFloat(name, PlayerPrefs.GetFloat(name, initialValue) + value);
	}

	private void ReplaceStatIfLarger(Statistic s, float value, float initialValue = 0f)
	{
		ReplaceStatIf(s, value, (v,stat) => v > stat, initialValue);
	}

	private void ReplaceStatIfSmaller(Statistic s, float value, float initialValue = 0f)
	{
		ReplaceStatIf(s, value, (v,stat) => v < stat, initialValue);
	}

	private void ReplaceStatIf(Statistic s, float value, Func<float,float,bool> comparison, float initialValue = 0f)
	{
		string name = s.ToString();
		// The new value is the first argument, so IfLarger keeps it only when it beats the stored
		// record.
		if (comparison(value, PlayerPrefs.GetFloat(name, initialValue)))
		{
			PlayerPrefs.SetFloat(name, value);
		}
	}
	
	void FixedUpdate()
	{
		if (isRecording)
		{
			float speed = RepresentativePlayer.velocity.magnitude;
			// Path length, not displacement: any motion adds, whatever the direction.
			_distanceTraveled +=	speed * Time.deltaTime;
			// Only downward velocity counts: vy -3 over a 0.02 step adds 0.06, and upward motion
			// adds 0.
			_distanceFallen	+=	-Mathf.Min(0f, RepresentativePlayer.velocity.y) * Time.deltaTime;
			_maxSpeed		= 	Mathf.Max(speed, _maxSpeed);
		}
	}
}
