/*
 * Keeps a short chain of track segment prefabs ahead of the camera. New destroys the old chain,
 * picks one segment set by rotating levelChoice through a pool that grows with
 * PersistenceEngine.OverallWins, takes the finish distance from LevelController.LevelLength, and
 * spawns the first pieces. Each frame Update removes segments more than 100 units behind the
 * camera and refills the chain toward seg_num pieces. Each new piece is placed at the first child
 * of the last one. Within a set, index 0 is the start piece, 1 the piece at the finish count, 2
 * the pieces past it, and 3 onward random fillers.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TrackManager : MonoSingleton<TrackManager> {
    [SerializeField]
    private GameObject[] Level1_Segs;
    [SerializeField]
    private GameObject[] Level2_Segs;
    [SerializeField]
    private GameObject[] Level3_Segs;
    [SerializeField]
    private GameObject[] Level4_Segs;
    [SerializeField]
    private GameObject[] Level5_Segs;
    [SerializeField]
    private GameObject[] Level6_Segs;
    /// <summary>
    /// Set chosen by New; every spawn reads from this array, so New must run before anything is
    /// spawned.
    /// </summary>
    [SerializeField]
    private GameObject[] Curr_segs = null;

    /// <summary>
    /// Rotation cursor, advanced once per New and wrapped to the size of the current pool.
    /// </summary>
    [SerializeField]
    private int levelChoice;

    /// <summary>
    /// Segments spawned since New, counting the start piece; compared with EndPos to choose filler,
    /// finish or post-finish pieces.
    /// </summary>
    [SerializeField]
    private int SegOverallCount;


    private int EndPos;


    List<GameObject> currentSegments = new List<GameObject>();
    /// <summary>
    /// Target number of live segments kept in currentSegments.
    /// </summary>
    int seg_num = 8;

    /// <summary>
    /// Set by New; Update neither despawns nor spawns until it is true.
    /// </summary>
    public bool canSpawn;

    public void New() {
        SegOverallCount = 0;
        canSpawn = true;
        // clean then spawn
        for (int i = 0; i < currentSegments.Count; i++) {
            Object.Destroy(currentSegments[i]);
        }
        currentSegments.Clear();

        // Pool size by wins: under 100 uses sets 1-3, 100-249 sets 1-4, 250-499 sets 1-5, and 500
        // or more all six. For example, 120 wins with levelChoice 3 picks Level4_Segs and wraps
        // levelChoice to 0. If levelChoice is past the current pool's range, no set matches,
        // Curr_segs keeps its old value and the cursor wraps to 0.
        if (MonoSingleton<PersistenceEngine>.Instance.OverallWins < 100)
        {
            if (levelChoice == 0)
            {
                Curr_segs = Level1_Segs;
            }
            if (levelChoice == 1)
            {
                Curr_segs = Level2_Segs;
            }
            if (levelChoice == 2)
            {
                Curr_segs = Level3_Segs;
            }

            levelChoice++;
            if (levelChoice > 2)
            {
                levelChoice = 0;
            }
        } else if ((MonoSingleton<PersistenceEngine>.Instance.OverallWins >= 100) && (MonoSingleton<PersistenceEngine>.Instance.OverallWins < 250))
            {
                if (levelChoice == 0)
                {
                    Curr_segs = Level1_Segs;
                }
                if (levelChoice == 1)
                {
                    Curr_segs = Level2_Segs;
                }
                if (levelChoice == 2)
                {
                    Curr_segs = Level3_Segs;
                }
                if (levelChoice == 3)
                {
                    Curr_segs = Level4_Segs;
                }

                levelChoice++;
                if (levelChoice > 3)
                {
                    levelChoice = 0;
                }
            }
            else if ((MonoSingleton<PersistenceEngine>.Instance.OverallWins >= 250) && (MonoSingleton<PersistenceEngine>.Instance.OverallWins < 500))
            {
                if (levelChoice == 0)
                {
                    Curr_segs = Level1_Segs;
                }
                if (levelChoice == 1)
                {
                    Curr_segs = Level2_Segs;
                }
                if (levelChoice == 2)
                {
                    Curr_segs = Level3_Segs;
                }
                if (levelChoice == 3)
                {
                    Curr_segs = Level4_Segs;
                }
                if (levelChoice == 4)
                {
                    Curr_segs = Level5_Segs;
                }

                levelChoice++;
                if (levelChoice > 4)
                {
                    levelChoice = 0;
                }
            }
            else if (MonoSingleton<PersistenceEngine>.Instance.OverallWins >= 500)
            {
                if (levelChoice == 0)
                {
                    Curr_segs = Level1_Segs;
                }
                if (levelChoice == 1)
                {
                    Curr_segs = Level2_Segs;
                }
                if (levelChoice == 2)
                {
                    Curr_segs = Level3_Segs;
                }
                if (levelChoice == 3)
                {
                    Curr_segs = Level4_Segs;
                }
                if (levelChoice == 4)
                {
                    Curr_segs = Level5_Segs;
                }
                if (levelChoice == 5)
                {
                    Curr_segs = Level6_Segs;
                }

                levelChoice++;
                if (levelChoice > 5)
                {
                    levelChoice = 0;
                }
            }
            // EndPos is counted in segments: SegOverallCount must reach it before the finish piece
            // is spawned.
            EndPos = MonoSingleton<LevelController>.Instance.LevelLength;
            Spawn(true);
    }

    /// <summary>
    /// With first set and an empty list, the start piece goes at (0, 0, -5). With an empty list
    /// otherwise, a random filler goes at the origin. With pieces present, the next one is attached
    /// to the end of the chain.
    /// </summary>
    void Spawn(bool first = false) {
        for (int i = 0; i < seg_num - currentSegments.Count; i++) {
            if (currentSegments.Count == 0) {
                if (first) {
                    GameObject o = Instantiate(Curr_segs[0],new Vector3(0,0,-5), Quaternion.identity);
                    o.transform.SetParent(this.transform);
                    currentSegments.Add(o);
                    // The start piece counts toward SegOverallCount, so with EndPos 20 the finish
                    // piece is the 21st spawned.
                    SegOverallCount++;
                } else {
                    SpawnNormalSeg(false);
                }
            } else {
                SpawnNormalSeg(true);
            }

            
        }
    }

    /// <summary>
    /// Attaches a piece at the world position of the last segment's first child. It picks a filler
    /// while SegOverallCount is below EndPos, Curr_segs[1] when it equals EndPos, and Curr_segs[2]
    /// afterwards. Without posAtEnd a random filler goes at the origin.
    /// </summary>
    void SpawnNormalSeg(bool posAtEnd = false) {

        if (posAtEnd) {
            Transform refPos = currentSegments[currentSegments.Count - 1].transform.GetChild(0);
            Vector3 spawnPos = currentSegments[currentSegments.Count - 1].transform.TransformPoint(refPos.localPosition);

            if (SegOverallCount < EndPos)
            {

                // Integer Random.Range excludes its upper bound, so the index runs from 3 to
                // Level1_Segs.Length - 1.
                GameObject o = Instantiate(Curr_segs[Random.Range(3, Level1_Segs.Length)], spawnPos, Quaternion.identity);

                o.transform.SetParent(this.transform);
                currentSegments.Add(o);
            }
            if (SegOverallCount == EndPos)
            {

                GameObject o = Instantiate(Curr_segs[1], spawnPos, Quaternion.identity);

                o.transform.SetParent(this.transform);
                currentSegments.Add(o);
            }
            if (SegOverallCount > EndPos)
            {

                GameObject o = Instantiate(Curr_segs[2], spawnPos, Quaternion.identity);

                o.transform.SetParent(this.transform);
                currentSegments.Add(o);
            }
        } else {

            GameObject o = Instantiate(Curr_segs[Random.Range(3,Level1_Segs.Length)], Vector3.zero, Quaternion.identity);

            o.transform.SetParent(this.transform);
            currentSegments.Add(o);
            
        }

        // Counted once per call, whichever branch placed the piece.
        SegOverallCount++;
    }
    /// <summary>
    /// A segment's first child marks its far end in world space. Once that point is more than 100
    /// units behind the main camera on z, the segment is destroyed, and Spawn refills the chain
    /// after the scan.
    /// </summary>
    void Update() {
        if (canSpawn)
        {
            for (int i = 0; i < currentSegments.Count; i++)
            {
                Transform refPos = currentSegments[i].transform.GetChild(0);
                Vector3 pos = currentSegments[i].transform.TransformPoint(refPos.localPosition);

                // despawn segments behind camera
                if (pos.z < Camera.main.transform.position.z - 100f)
                {
                    var go = currentSegments[i];
                    currentSegments.RemoveAt(i);
                    Destroy(go);
                }
            }

            if (currentSegments.Count < seg_num)
            {
                Spawn(false);
            }
        }
    }
}
