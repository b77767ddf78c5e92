/*
 * Once at start, places eight copies of one prefab at eight distinct spawn points chosen at
 * random. Start reads the stored difficulty and clears the taken flags before Spawn runs. Spawn
 * redraws an index until it finds an unused point, then sets the copy's child audio range from the
 * difficulty.
 */
using UnityEngine;

public class RandomSpawner : MonoBehaviour {
    public GameObject[] spawnPoints;
    public GameObject objectToSpawn;

    private float difficulty;

    private bool[] placement;

	// Use this for initialization
	void Start ()
    {
        difficulty = PlayerPrefs.GetFloat("DifficultySetting");

        placement = new bool[8];
        for (int i = 0; i < placement.Length; i++)
        {
            placement[i] = false;
        }

        spawnPoints = GameObject.FindGameObjectsWithTag("Spawner");
        Spawn();
	}

    void Spawn()
    {
        int i = 0;
        int rand = 0;
        do
        {
            // The integer overload of Random.Range excludes its maximum, so rand runs from 0 to 7,
            // matching the eight flags.
            rand = Random.Range(0, 8);
            while (placement[rand])
            {
                rand = Random.Range(0, 8);
            }
            GameObject spawned = Instantiate(objectToSpawn, spawnPoints[rand].transform.position, spawnPoints[rand].transform.rotation);

            // Difficulty 1 gives the widest hearing range (40) and 3 the narrowest (20); any other
            // value keeps the prefab's own range.
            if (difficulty == 1)
            {
                spawned.GetComponentInChildren<AudioSource>().maxDistance = 40.0f;
            }
            else if (difficulty == 2)
            {
                spawned.GetComponentInChildren<AudioSource>().maxDistance = 30.0f;
            }
            else if (difficulty == 3)
            {
                spawned.GetComponentInChildren<AudioSource>().maxDistance = 20.0f;
            }

            placement[rand] = true;
            i++;
        }
        while (i < 8);
    }
}
