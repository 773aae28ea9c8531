/*
 * Loads the Misc/Race prefab from Resources and spawns an active copy on Awake.
 */
using UnityEngine;

public class RaceLoader : MonoBehaviour
{
    void Awake()
    {
        
        var race = Resources.Load<GameObject>("Misc/Race");

        Instantiate(race).SetActive(true);

    }
}
