/*
 * Spawns the race field. RaceSetup destroys the racers of any earlier race, places eight randomly
 * chosen racer prefabs at the spawn points under LevelTransform, and then tells PositionManager
 * the race has started.
 */
using UnityEngine;

public class RacersManager : MonoSingleton<RacersManager>
{
    [SerializeField]
    public int RacerTotal;

    [SerializeField]
    private GameObject[] RacerPrefab;

    [SerializeField]
    private GameObject[] SpawnPos;

    [SerializeField]
    private Transform LevelTransform;

    public GameObject[] SpawnedRacer;

    public void RaceSetup()
    {
        RaceEnd();

        int Racers = 8;

        SpawnedRacer = new GameObject[Racers];

        int i = 0;
        int j = 0;
        // With eight racers j runs from 0 to 7, one spawn point per racer, so SpawnPos needs at
        // least eight entries.
        while (i < Racers)
        {
            Vector3 SpawnLocation = SpawnPos[j].transform.position;

            GameObject Racer = RacerPrefab[Random.Range(0, RacerPrefab.Length)];

            SpawnedRacer[i] = Instantiate(Racer, SpawnLocation, Quaternion.identity, LevelTransform);

            i++;

            if (j < 8)
            {
                j++;
            }else
            {
                j = 1;
            }
        }

        MonoSingleton<PositionManager>.Instance.RaceStart();
    }
  
    public void RaceEnd()
    {
        if(SpawnedRacer.Length > 0)
        {
            foreach(GameObject Racer in SpawnedRacer)
            {
                Destroy(Racer);
            }
        }
    }


}
