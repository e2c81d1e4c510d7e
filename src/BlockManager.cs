/*
 * Lays out a grid of Block cells sized by Distribution.resolution, each cell's wind, reward and
 * threat level read from the blue channel of three textures at pixel (x, y). At runtime Start
 * clears editor-built children, builds the grid as records and stores the offset to the followed
 * target. Update keeps that offset and, once the player has moved more than 50 units since the
 * last activation, activates the inactive cells in a fixed 46-cell shape around the player. Their
 * contents are instantiated under the target. Context menus build, refresh, clear or recolor child
 * Block objects in the editor.
 */
using UnityEngine;

[RequireComponent (typeof(Distribution))]
[RequireComponent(typeof(PlayerSpectator))]
[RequireComponent(typeof(BlockContentLibrary))]
public class BlockManager : MonoBehaviour
{
	/// <summary>
	/// Prefab instantiated once per cell by initBlocks; it must carry a Block component.
	/// </summary>
	public GameObject block;
	public Texture2D windMap;
	public Texture2D rewardMap;
	public Texture2D threatMap;

	/// <summary>
	/// Flat grid: cell (x, y) is stored at x + y * resX.
	/// </summary>
	[HideInInspector]
	public Block[] blocks;

	[Header("Editor Variables")]
	public int blockSize = 50;

	[Header("Runtime Variables")]
	public Transform targetToFollow;

  /// <summary>
  /// Player position at the last activation.
  /// </summary>
  private Vector3 lastUpdate;
  private PlayerSpectator playerInfo;
  private BlockContentLibrary contentLibrary;

	private void Start()
	{
        // Seeded far away so the first Update activates blocks unless the player stands within 50
        // units of this point.
        lastUpdate = new Vector3(-1000, -1000, -1000);
        playerInfo = gameObject.GetComponent<PlayerSpectator>();
        contentLibrary = gameObject.GetComponent<BlockContentLibrary>();
        // Destroys Block objects from an editor build before the runtime grid replaces the array.
        cleanField();
		initFieldRuntime();
		// Offset is captured once. Target at (10,0) and manager at (0,0) give (10,0), so when the
		// target reaches (60,0) Update moves the manager to (50,0).
		distanceTarget = targetToFollow.position - transform.position;
    }

	Vector3 distanceTarget;
	private void Update()
	{
		if ((lastUpdate - playerInfo.playerPos).magnitude > 50)
		{
			activateRadius();
			lastUpdate = playerInfo.playerPos;
		}

		transform.position = targetToFollow.position - distanceTarget;

    }

    public void activateRadius()
    {
        Vector2[] cloud = getPlayerArea();
		foreach (var v in cloud){
				// The row stride is windMap.width, which matches the x + y * resX layout only when
				// resolution.x equals that width.
				Block block =  blocks[(int)v.x + windMap.width * (int)v.y];
	            // A block is activated once; it stays active, so later passes skip it.
	            if (!block.active) {
	                block.activate(contentLibrary, playerInfo, targetToFollow);
	            }
	        }
    }

    /// <summary>
    /// Editor build; the caller must size blocks first, as initField does.
    /// </summary>
    public void initBlocks(int resX, int resY)
	{
		for (int x = 0; x < resX; x++)
		{
			for (int y = 0; y < resY; y++)
			{
				GameObject o = Instantiate(block, gameObject.transform);
				// Cell (2,3) with blockSize 50 and the manager at the origin lands at (100,150,0).
				o.transform.position = new Vector3(transform.position.x + x * blockSize, transform.position.y + y * blockSize, 0);

				o.GetComponent<Block>().rewardLevel = mapPositiveValues(rewardMap, x, y);
				// Wind and threat use the inverted mapping, so a dark blue channel means a high
				// level.
				o.GetComponent<Block>().windLevel = mapNegativeValues(windMap, x, y);
                o.GetComponent<Block>().threatLevel = mapNegativeValues(threatMap, x, y);

                blocks[x + y * resX] = o.GetComponent<Block>();
			}
		}
	}

    public void initFieldRuntime()
    {
        Vector2 resolution = this.gameObject.GetComponent<Distribution>().resolution;

        blocks = new Block[(int)resolution.x * (int)resolution.y];
        initBlocksRuntime((int)resolution.x, (int)resolution.y);
    }

    /// <summary>
    /// Runtime counterpart of initBlocks: the same level mapping, but no prefab is instantiated.
    /// </summary>
    public void initBlocksRuntime(int resX, int resY)
    {
        for (int x = 0; x < resX; x++)
        {
            for (int y = 0; y < resY; y++)
            {
                Block newBlock = new Block();
                // The position is kept in the field; activate instantiates content there.
                newBlock.position = new Vector3(transform.position.x + x * blockSize, transform.position.y + y * blockSize, 0);

                newBlock.rewardLevel = mapPositiveValues(rewardMap, x, y);
                newBlock.windLevel = mapNegativeValues(windMap, x, y);
                newBlock.threatLevel = mapNegativeValues(threatMap, x, y);

                blocks[x + y * resX] = newBlock;
            }
        }
    }

    [ContextMenu("Init Field")]
    public void initField()
	{
        Vector2 resolution = this.gameObject.GetComponent<Distribution> ().resolution;
        blocks = new Block[(int)resolution.x * (int)resolution.y];
        initBlocks ((int)resolution.x, (int)resolution.y);
    }

	/// <summary>
	/// Rereads the textures into the existing blocks; it needs a grid built by Init Field at the
	/// same resolution.
	/// </summary>
	[ContextMenu("Update Field")]
    public void updateField()
	{
        Vector2 resolution = this.gameObject.GetComponent<Distribution>().resolution;
		for (int x = 0; x < resolution.x; x++)
		{
			for (int y = 0; y < resolution.y; y++)
			{
				blocks[x + y * (int)resolution.x].rewardLevel = mapPositiveValues(rewardMap, x, y);
				blocks[x + y * (int)resolution.x].windLevel = mapNegativeValues(windMap, x, y);
                blocks[x + y * (int)resolution.x].threatLevel = mapNegativeValues(threatMap, x, y);
            }
		}
	}

	/// <summary>
	/// Without an array, it falls back to the child Block components. DestroyImmediate also works
	/// in edit mode, where Destroy is deferred.
	/// </summary>
	[ContextMenu("Clean Field")]
    public void cleanField()
	{
		if (blocks == null)
		{
			blocks = this.GetComponentsInChildren<Block>();
		}
        for (int i = 0; i < blocks.Length; i++)
		{
			if (blocks[i] != null)
				DestroyImmediate(blocks[i].gameObject);
		}
        // Leaves a one-slot empty array until a build replaces it.
        blocks = new Block[1];
	
    }

    /// <summary>
    /// The shape, by cell offset from indexes[1], has rows y=0 x-1..2, y=-1 x-2..3, y=-2..-4
    /// x-3..4, y=-5 x-2..3, y=-6 x-1..2 and y=-7 x0..1. That is 4+6+8+8+8+6+4+2 = 46 cells. Since
    /// indexes[1] is one cell right of the anchor, it sits near player + (0,3) blocks.
    /// </summary>
    private Vector2[] getPlayerArea()
    {
        Vector2 playerPos = playerInfo.playerPos;
        Vector2[] indexes = new Vector2[46];
        // Anchor one block left of and three above the player; each result is passed through
        // GenerationUtility.mapToArray with the windMap dimensions.
        indexes[0] = getBlockCoordinatesFromPosition(playerPos + new Vector2(-blockSize,3*blockSize));
        indexes[0] = new Vector2(GenerationUtility.mapToArray((int)indexes[0].x, windMap.width),
                                 GenerationUtility.mapToArray((int)indexes[0].y, windMap.height));
        int counter = 1;
        for (int i = 1;i < 4; i++){
            indexes[counter] = indexes[0] + new Vector2(i,0);
            indexes[counter] = new Vector2( GenerationUtility.mapToArray((int)indexes[counter].x, windMap.width),
									 	GenerationUtility.mapToArray((int)indexes[counter].y, windMap.height));
            counter++;
        }
        int step = -2;
        for (int i = 0; i < 6; i++)
        {
            // Later rows are offset from indexes[1], which has already been mapped, and are then
            // mapped again.
            indexes[counter] = indexes[1] + new Vector2(step, -1);
            indexes[counter] = new Vector2(GenerationUtility.mapToArray((int)indexes[counter].x, windMap.width),
                                     GenerationUtility.mapToArray((int)indexes[counter].y, windMap.height));
            counter++;
            step++;
        }
        step = -3;
        for (int i = 0; i < 8; i++)
        {
            indexes[counter] = indexes[1] + new Vector2(step, -2);
            indexes[counter] = new Vector2(GenerationUtility.mapToArray((int)indexes[counter].x, windMap.width),
                                     GenerationUtility.mapToArray((int)indexes[counter].y, windMap.height));
            counter++;
            step++;
        }
        step = -3;
        for (int i = 0; i < 8; i++)
        {
            indexes[counter] = indexes[1] + new Vector2(step, -3);
            indexes[counter] = new Vector2(GenerationUtility.mapToArray((int)indexes[counter].x, windMap.width),
                                     GenerationUtility.mapToArray((int)indexes[counter].y, windMap.height));
            counter++;
            step++;
        }
        step = -3;
        for (int i = 0; i < 8; i++)
        {
            indexes[counter] = indexes[1] + new Vector2(step, -4);
            indexes[counter] = new Vector2(GenerationUtility.mapToArray((int)indexes[counter].x, windMap.width),
                                     GenerationUtility.mapToArray((int)indexes[counter].y, windMap.height));
            counter++;
            step++;
        }
        step = -2;
        for (int i = 0; i < 6; i++)
        {
            indexes[counter] = indexes[1] + new Vector2(step, -5);
            indexes[counter] = new Vector2(GenerationUtility.mapToArray((int)indexes[counter].x, windMap.width),
                                     GenerationUtility.mapToArray((int)indexes[counter].y, windMap.height));
            counter++;
            step++;
        }
        step = -1;
        for (int i = 0; i < 4; i++)
        {
            indexes[counter] = indexes[1] + new Vector2(step, -6);
            indexes[counter] = new Vector2(GenerationUtility.mapToArray((int)indexes[counter].x, windMap.width),
                                     GenerationUtility.mapToArray((int)indexes[counter].y, windMap.height));
            counter++;
            step++;
        }
        // The last two cells bring the total to exactly the array's 46 slots.
        indexes[counter] = indexes[1] + new Vector2(0, -7);
        indexes[counter] = new Vector2(GenerationUtility.mapToArray((int)indexes[counter].x, windMap.width),
                                     GenerationUtility.mapToArray((int)indexes[counter].y, windMap.height));
        counter++;
        indexes[counter] = indexes[1] + new Vector2(1, -7);
        indexes[counter] = new Vector2(GenerationUtility.mapToArray((int)indexes[counter].x, windMap.width),
                                     GenerationUtility.mapToArray((int)indexes[counter].y, windMap.height));

        return indexes;
    }

    /// <summary>
    /// Rounds to the nearest cell. With blockSize 50, x 124 gives 2.48 and then 2; x 125 gives 2.5
    /// and then 3; x -30 gives -0.6, floor -1 with fraction 0.4, so -1.
    /// </summary>
    private Vector2 getBlockCoordinatesFromPosition(Vector2 position)
    {
        Vector2 target = Vector2.zero;

        Vector2 relPos = mapToCoordinateSystem(position);
        int temp = Mathf.FloorToInt(relPos.x / blockSize);
        float dif = (relPos.x / blockSize) - temp;
        // dif is the fraction within the block, so the coordinate is rounded to the nearest block.
        if (dif < 0.5f)
        {
            target.x = temp;
        }
        else
        {
            target.x = temp + 1;
        }

        temp = Mathf.FloorToInt(relPos.y / blockSize);
        dif = (relPos.y / blockSize) - temp;
        if (dif < 0.5f)
        {
            target.y = temp;
        }
        else
        {
            target.y = temp + 1;
        }
        return target;
    }

    private Vector2 mapToCoordinateSystem(Vector2 pos)
    {
        return pos - new Vector2(transform.position.x, transform.position.y);
    }

	/// <summary>
	/// Blue below 0.3 gives 1, below 0.6 gives 2, else 3; blue 0.45 gives 2.
	/// </summary>
	private int mapPositiveValues(Texture2D tex, int x, int y)
	{
		var c = tex.GetPixel(x, y); 
		float f = c.b;
		if (f < 0.3f)
		{
			return 1;
		}

		if (f < 0.6f)
		{
			return 2;
		}

		return 3;
	}

	/// <summary>
	/// Same thresholds reversed: blue 0.1 gives 3 and blue 0.8 gives 1.
	/// </summary>
	private int mapNegativeValues (Texture2D tex, int x, int y)
	{
		var c = tex.GetPixel(x, y);
		float f = c.b;
		if (f < 0.3f)
		{
			return 3;
		}

		if (f < 0.6f)
		{
			return 2;
		}

		return 1;
	}

	/// <summary>
	/// Sets which level each block's gizmo colors by; every array slot must hold a block.
	/// </summary>
	[ContextMenu ("Display Wind")]
	public void displayWind() {
		for (int i = 0; i < blocks.Length; i++) {
			blocks [i].display = 1;
		}
	}

	[ContextMenu ("Display Reward")]
	public void displayReward() {
		for (int i = 0; i < blocks.Length; i++) {
			blocks [i].display = 2;
		}
	}

	[ContextMenu ("Display Threat")]
	public void displayThreat() {
		for (int i = 0; i < blocks.Length; i++) {
			blocks [i].display = 3;
		}
	}
}
