/*
 * Dresses and recycles the scenery for the current world. Awake loads sprites for the far
 * backdrop, every floor block and every wall. Block_Move then moves the tile farthest behind the
 * player to just ahead of the frontmost one and gives it a fresh random sprite. first_ and last_
 * fields mark the front and rear tiles of each row. prev_wall is shared by both methods, so
 * neighbouring walls never get the same sprite.
 */
using UnityEngine;

public class BackGroundManager : MonoBehaviour
{

    public SpriteRenderer img_far_bg;
    public GameObject[] floor_block;
    public GameObject last_block;
    public GameObject first_block;

    public GameObject[] wall;
    public GameObject last_wall;
    public GameObject first_wall;

    GameManager gm;
    int rand_wall;//newly rolled wall sprite index
    int prev_wall;//previous wall sprite index
    int cur_wall;//chosen wall sprite index
	
    void Awake()
    {
        gm = GameManager.instance;

        // Runs before Load_Background, which builds every resource path from gm.sm.world.
        gm.sm.Count_World();
        Load_Background();
    }
    // Use this for initialization
    void Start()
    {
    }
    public void Load_Background()
    {
        img_far_bg.sprite = Resources.Load<Sprite>("BackGround/world_" + gm.sm.world + "/BackGround_Far");
        for (int i = 0; i < floor_block.Length; i++)
        {
            int k = Random.Range(0, 3);
            string fl = "BackGround/world_" + gm.sm.world + "/Floor_" + k.ToString();
            floor_block[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(fl);
        }
        for (int i = 0; i < wall.Length; i++)
        {
            rand_wall = Random.Range(0, 4);
            // Rerolls until the index differs from the previous wall. With prev_wall 2, rolls of 2
            // and then 1 give Wall_1. prev_wall starts at 0, so the first wall of the first load
            // is never Wall_0.
            while (rand_wall == prev_wall)
            {
                rand_wall = Random.Range(0, 4);
            }
            if (rand_wall != prev_wall)
            {
                cur_wall = rand_wall;
            }
            prev_wall = cur_wall;
            string wa = "BackGround/world_" + gm.sm.world + "/Wall_" + cur_wall.ToString();
            wall[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(wa);
        }
    }
    public void Block_Move()
    {
        // last_block is the rearmost floor tile. Once the player is more than 12 units past it, it
        // jumps to 3 units ahead of first_block, for example from x 0 to 33 when the front tile is
        // at 30.
        if (Player.instace.transform.position.x - last_block.transform.position.x > 12)
        {
            last_block.transform.position = new Vector3(first_block.transform.position.x + 3f, last_block.transform.position.y, last_block.transform.position.z);
            int r = Random.Range(0, 3);
            string fl = "BackGround/world_" + gm.sm.world + "/Floor_" + r.ToString();
            last_block.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(fl);
            first_block = last_block;
        }
        // Keeps the smallest x, so after the move last_block again names the rearmost tile.
        for (int i = 0; i < floor_block.Length; i++)
        {
            if (floor_block[i].transform.position.x < last_block.transform.position.x)
            {
                last_block = floor_block[i];
            }
        }

        // Walls follow the same rule, with a 16 unit trigger and 8 unit spacing.
        if (Player.instace.transform.position.x - last_wall.transform.position.x > 16)
        {
            last_wall.transform.position = new Vector3(first_wall.transform.position.x + 8f, last_wall.transform.position.y, last_wall.transform.position.z);
            rand_wall = Random.Range(0, 4);
            while (rand_wall == prev_wall)
            {
                rand_wall = Random.Range(0, 4);
            }
            if (rand_wall != prev_wall)
            {
                cur_wall = rand_wall;
            }
            prev_wall = cur_wall;
            string wa = "BackGround/world_" + gm.sm.world + "/Wall_" + cur_wall.ToString();

            last_wall.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(wa);
            first_wall = last_wall;
        }
        for (int i = 0; i < wall.Length; i++)
        {
            if (wall[i].transform.position.x < last_wall.transform.position.x)
            {
                last_wall = wall[i];
            }
        }
    }
}
