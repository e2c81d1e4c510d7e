/*
 * Filters prefabs by the wind or reward level on their BlockContent. The static overloads take any
 * list, so a wind-filtered result can be filtered again by reward, as Block.activate does.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockContentLibrary : MonoBehaviour
{

    public List<GameObject> SpawnBlocks;

    public GameObject[] getAllWindStrength(int value)
    {
        return getAllWindStrength(SpawnBlocks, value);
    }

    public GameObject[] getAllRewardLevel(int value)
    {
        return getAllRewardLevel(SpawnBlocks, value);
    }

	public static GameObject[] getAllWindStrength(List<GameObject> list, int value)
    {
        // Every prefab in the list needs a BlockContent component for this lookup.
        return list.FindAll(block => block.GetComponent<BlockContent>().windLevel == value).ToArray();
    }

	public static GameObject[] getAllRewardLevel(List<GameObject> list, int value)
    {
        return list.FindAll(block => block.GetComponent<BlockContent>().rewardLevel == value).ToArray();
    }
}
