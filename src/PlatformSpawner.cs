/*
 * Keeps platforms and spikes laid out ahead of the player and destroys them once they fall more
 * than 14 units behind. Update also picks the respawn point that SpawnPlayer moves the player to.
 * It then refills platforms to minPlatformCount and adds a row of spikes when fewer than 10
 * remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformSpawner : MonoBehaviour
{

    private static PlatformSpawner instance;
    public GameObject platform;
    public GameObject startingPlateform;
    public GameObject plateFormwithHurddle;
    public Transform allPlatforms;
    public Transform playerTransform;
    public Transform allSpikes;
    public GameObject spike;
    public GameObject[] allSpice;
    public Transform spawnPosition;

    private int minPlatformCount = 5;

    Dictionary<int,Vector3> platformScales = new Dictionary<int, Vector3>();

    public static PlatformSpawner Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<PlatformSpawner>();
            }
            return instance;
        }
    }


    // Use this for initialization
    void Start()
    {
        platformScales.Add(0, new Vector3(2.5f,4f,1));
        platformScales.Add(1, new Vector3(2.5f,4.2f,1));
        platformScales.Add(2, new Vector3(3, 5f,1));
        platformScales.Add(3, new Vector3(3, 6,1));
        platformScales.Add(4, new Vector3(4, 4.5f,1));
        platformScales.Add(5, new Vector3(2.5f,5,1));
        platformScales.Add(6, new Vector3(2f,6,1));
        playerTransform = GameObject.Find("PlayerSprite").transform;
        allPlatforms = GameObject.Find("AllPlatforms").transform;

        SpawnPlatforms(0, minPlatformCount);
        spawnPosition = startingPlateform.transform.GetChild(0);
        SpawnSpikes();
    }

    // Update is called once per frame
    void Update()
    {
        //Fetch spawnposition
        foreach (Transform platform in allPlatforms)
        {
            // Takes the first platform, in child order, more than 5 units behind the player, and
            // uses its first child as the respawn point. If none qualifies, the previous point
            // stays.
            if (playerTransform.localPosition.x - platform.localPosition.x > 5)
            {
                spawnPosition = platform.GetChild(0).transform;
                break;
            }
        }

        foreach (Transform platform in allPlatforms)
        {
            if (playerTransform.localPosition.x - platform.localPosition.x > 14)
            {
                // Destroy takes effect at the end of the frame, so the child counts checked below
                // still include these objects and the refill happens on a later frame.
                Destroy(platform.gameObject);
            }
        }
        foreach (Transform spike in allSpikes)
        {
            if (playerTransform.localPosition.x - spike.localPosition.x > 14)
            {
                Destroy(spike.gameObject);
            }
        }

        if(allSpikes.childCount < 10)
        {
            SpawnSpikes();
        }
        if (allPlatforms.childCount < minPlatformCount)
        {
            SpawnPlatforms(allPlatforms.childCount, minPlatformCount);
        }
       
    }
    
    //Range is exclusive
    void SpawnPlatforms(int startIndex, int endIndex)
    {
        // The bounds only set how many platforms are made (endIndex - startIndex). Each new one
        // goes after the current last child of allPlatforms, which must have at least one child.
        for (int i = startIndex; i < endIndex; i++)
        {
            int rand = Random.Range(0, platformScales.Count);
            GameObject platformspawn = null;
            // rand runs 0 to 6, so about one platform in seven uses the hurdle prefab; the scale
            // below comes from a separate draw.
            if(rand == 4)
            {
                platformspawn = plateFormwithHurddle;
            }
            else
            {
                platformspawn = platform;
            }
                GameObject newPlatform = Instantiate(platformspawn);
            GameObject previousPlatform = allPlatforms.GetChild(allPlatforms.childCount - 1).gameObject;
            newPlatform.transform.localScale = platformScales[Random.Range(0, platformScales.Count)];
            // Leaves a gap of 3 to 6 units past the previous platform's edge, since the integer
            // Range excludes 7, at y -7. Previous at x 10 with width 3, new width 2.5 and gap 4
            // gives 10 + 1.5 + 1.25 + 4 = 16.75.
            newPlatform.transform.localPosition = new Vector3(previousPlatform.transform.localPosition.x + previousPlatform.transform.localScale.x / 2 + newPlatform.transform.localScale.x / 2 + Random.Range(3,7),  -7, 0);
            newPlatform.transform.SetParent(allPlatforms);
        }
    }

    void SpawnSpikes()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject newSpike = Instantiate(spike);
            GameObject previousSpike = allSpikes.GetChild(allSpikes.childCount - 1).gameObject;
            // Each spike sits 2.89 units right of the last child of allSpikes, so a row after a
            // spike at x 0 fills x 2.89 to 28.9.
            newSpike.transform.localPosition = new Vector3(previousSpike.transform.localPosition.x + 2.89f, -7, 0);
            newSpike.SetActive(true);
            newSpike.transform.SetParent(allSpikes);
        }
    }

    public void SpawnPlayer()
    {
        playerTransform.transform.position = spawnPosition.position;
    }
}
