/*
 * Prefab data read by the library filters and by Block.activate.
 */
using UnityEngine;

public class BlockContent : MonoBehaviour
{
	public Spawner[] spawners;
	public int rewardLevel;
	public int windLevel;
	public int threatLevel;
}
