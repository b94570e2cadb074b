using UnityEngine;
public class LevelSpawnPoint : MonoBehaviour
{
    /*Array for storing refences to all platform*/
    public Transform[] plateforms;
    
    //spawnPosition referecne
    public Transform spawnPosition;
    public Transform levelStartPosition;
    public SoundSC sc;
    // Start is called before the first frame update
    void Start()
    {
        // Adds a marker 1.3 units above each platform with zero world rotation, used as its
        // respawn point. A platform must have no earlier child, or GetChild(0) picks a different
        // object.
        foreach (Transform plt in plateforms)
        {
             GameObject emptyObject = new GameObject();

            //setting object as a child and setting proper position
            emptyObject.transform.parent = plt.transform;
            emptyObject.transform.localPosition = new Vector3(0, 1.3f, 0);
            emptyObject.transform.eulerAngles=Vector3.zero;
           
        }
        // Until a platform qualifies, the player respawns at the level start.
        spawnPosition = levelStartPosition.transform.GetChild(0).transform;
    }
    // Update is called once per frame
    void Update()
    {
        if (sc == null)
        {
            sc = FindObjectOfType<SoundSC>();
        }
        for (int i = 0; i < plateforms.Length; i++)
        {
            // Picks the first platform, in array order, lying more than 5 and less than 10 units
            // behind the player on x. For example, player x 20 and platform x 12 gives 8, which
            // qualifies. If none qualifies, the last spawn point is kept. Local positions are
            // compared, so the player and the platforms need the same parent frame.
            if ((sc.gameObject.transform.localPosition.x - plateforms[i].localPosition.x) > 5)
            {
                if((sc.gameObject.transform.localPosition.x - plateforms[i].localPosition.x) <10)
                {
                    spawnPosition = plateforms[i].GetChild(0).transform;
                    break;
                }
            }
        }  
    }

    // Function for spawning player at specified spawn position
    public void SpawnPlayer()
    {
        // sc is assigned in Update, so this needs at least one frame to have run.
        sc.transform.position = spawnPosition.position;
    }
}
