using System.Collections.Generic;
using UnityEngine;

public class Block : MonoBehaviour
{

	// RunTime Info
	public bool active;

	/// <summary>
	/// Selects which level the gizmo colours show.
	/// </summary>
	[Tooltip("1 = wind, 2 = reward, 3 = threat")]
	public int display;

	public int rewardLevel;
	public int windLevel;
	public int threatLevel;
	public GameObject BlockContent;

	[HideInInspector]
	public Vector3 position;

	[Tooltip ("Remove this flag if you did some manual editing in this block eg. placing a spawner")]
	public bool spawnable = true;

	/// <summary>
	/// Marks the block as active. Spawnable blocks pick a random content matching their wind and reward level,
	/// and the content is instantiated at the block's position.
	/// </summary>
	/// <param name="library">The list of all SpawnBlocks, for Random Generation</param>
	/// <param name="player">The player handed to the spawners of the content</param>
	/// <param name="target">The Parent to instantiate the block in</param>
	public void activate(BlockContentLibrary library, PlayerSpectator player, Transform target)
	{
		active = true;

		// Non-spawnable blocks keep any BlockContent assigned by hand.
		if (spawnable) {
			List<GameObject> temp = new List<GameObject>(library.getAllWindStrength(windLevel));
			// Content must match both wind and reward level; if none match, the block stays empty.
			GameObject[] choice = BlockContentLibrary.getAllRewardLevel(temp, rewardLevel);
			if (choice.Length == 0)
				return;
			// The small offset keeps the index below choice.Length.
			float rand = UnityEngine.Random.Range(0f, choice.Length - 0.0001f);
			BlockContent = choice [Mathf.FloorToInt (rand)];
			// Sets Player on the prefab's spawners, not on the instance, so every later copy of
			// the prefab shares it.
			foreach (var spawner in BlockContent.GetComponent<BlockContent>().spawners) {
				spawner.Player = player;
			}
		}

		if (BlockContent != null) {
			GameObject o = Instantiate (BlockContent, target);
			o.transform.position = position;
		}
	}

	private void OnDrawGizmos()
	{
		if (!spawnable) {
			Gizmos.color = Color.gray;
		}else if (display == 1) {

			switch (windLevel) {
			case 1:
				Gizmos.color = Color.green;
				break;
			case 2:
				Gizmos.color = Color.yellow;
				break;
			case 3:
				Gizmos.color = Color.red;
				break;

			default:
				Gizmos.color = Color.blue;
				break;
			}
				
		} else if(display == 2) {
			switch (rewardLevel) {
			case 1:
				Gizmos.color = Color.red;
				break;
			case 2:
				Gizmos.color = Color.yellow;
				break;
			case 3:
				Gizmos.color = Color.green;
				break;

			default:
				Gizmos.color = Color.blue;
				break;
			}
		}
		else if(display ==3) {
			switch (threatLevel) {
			case 1:
				Gizmos.color = Color.green;
				break;
			case 2:
				Gizmos.color = Color.yellow;
				break;
			case 3:
				Gizmos.color = Color.red;
				break;

			default:
				Gizmos.color = Color.blue;
				break;
			}
		}

		// Active blocks are drawn more opaque so they stand out.
		Gizmos.color = new Color (Gizmos.color.r, Gizmos.color.g, Gizmos.color.b, active ? .3f : .1f);
		Gizmos.DrawCube (this.transform.position, Vector3.one * 150 * .9f);
	}
}
