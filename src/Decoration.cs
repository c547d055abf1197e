/*
 * Animates six parallel rows of arrow objects by raising one index at a time to glow_hight and
 * then dropping them all back to normal_hight. Start copies the children of the first six Group
 * entries into the six arrays and schedules UpdateOne every 0.75 s. UpdateOne calls GlowObjects
 * with the current index and then counts the index down, wrapping from -1 to 5.
 */
using UnityEngine;

public class Decoration : MonoBehaviour {

    public int Current_Glow_ID;

    public float normal_hight;
    public float glow_hight;

    public GameObject[] Orange_arrow_group_1;
    public GameObject[] Orange_arrow_group_2;
    public GameObject[] Orange_arrow_group_3;
    public GameObject[] Purple_arrow_group_1;
    public GameObject[] Purple_arrow_group_2;
    public GameObject[] Purple_arrow_group_3;

    public GameObject[] Group;

    void Start()
    {
        // Starts with no delay and repeats every 0.75 s for as long as this component runs.
        InvokeRepeating("UpdateOne", 0f, 0.75f);
        int y = 0;
        // The y-th Group entry fills the y-th array by child position, and entries past the sixth
        // are ignored. Each array must already hold at least as many slots as that entry has
        // children.
        foreach (GameObject item in Group)
        {
            for (int i = 0; i < item.transform.childCount; i++)
            {
                if (y == 0)
                {
                    Orange_arrow_group_1[i] = item.transform.GetChild(i).gameObject;
                }
                else if (y== 1)
                {
                    Orange_arrow_group_2[i] = item.transform.GetChild(i).gameObject;
                }
                else if (y == 2)
                {
                    Orange_arrow_group_3[i] = item.transform.GetChild(i).gameObject;
                }
                else if (y == 3)
                {
                    Purple_arrow_group_1[i] = item.transform.GetChild(i).gameObject;
                }
                else if (y == 4)
                {
                    Purple_arrow_group_2[i] = item.transform.GetChild(i).gameObject;
                }
                else if (y == 5)
                {
                    Purple_arrow_group_3[i] = item.transform.GetChild(i).gameObject;
                }
            }
            y++;
        }
    }

    void UpdateOne()
    {
        GlowObjects();
        // Counting down from 5 gives a six-tick cycle: a reset at 5, then indices 4, 3, 2, 1 and 0
        // are raised. A raised arrow stays up until the next reset, so the lit group grows each
        // tick.
        Current_Glow_ID--;
        if (Current_Glow_ID < 0)
        {
            Current_Glow_ID = 5;
        }
    }

    void GlowObjects()
    {
        int nextId = Current_Glow_ID + 1;
        // nextId exceeds 5 only when Current_Glow_ID is 5. That tick resets indices 0 to 4 of
        // every array, so each array needs at least five elements.
        if (nextId > 5)
        {
            for (int i = 0; i < 5; i++)
            {
                resetobj(Orange_arrow_group_1[i]); resetobj(Orange_arrow_group_2[i]); resetobj(Orange_arrow_group_3[i]);
                resetobj(Purple_arrow_group_1[i]); resetobj(Purple_arrow_group_2[i]); resetobj(Purple_arrow_group_3[i]);
            }
        }
        else
        {
            glowobject(Orange_arrow_group_1[Current_Glow_ID]); glowobject(Orange_arrow_group_2[Current_Glow_ID]); glowobject(Orange_arrow_group_3[Current_Glow_ID]);
            glowobject(Purple_arrow_group_1[Current_Glow_ID]); glowobject(Purple_arrow_group_2[Current_Glow_ID]); glowobject(Purple_arrow_group_3[Current_Glow_ID]);
        }
    }

    void glowobject(GameObject obj)
    {
        // Only the world-space y is changed; x and z are kept.
        obj.transform.position = new Vector3(obj.transform.position.x, glow_hight, obj.transform.position.z);
    }

    void resetobj(GameObject obj)
    {
        obj.transform.position = new Vector3(obj.transform.position.x, normal_hight, obj.transform.position.z);
    }
}
