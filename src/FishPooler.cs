/*
 * Spawns and removes the swimming fish. StartFish runs a coroutine that instantiates NumberOfFish
 * copies of the selected prefabs. The copies are spread evenly across prefabs and across depths
 * between StartZ and EndZ, and the coroutine yields a frame every few spawns. EndFish stops that
 * coroutine first, so no spawn can follow, then destroys every fish it tracked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishPooler : MonoSingleton<FishPooler> {
    public int NumberOfFish = 10;
    public float StartZ = 2f;
    public float EndZ = 50f;
    public List<GameObject> selectedFish;
    public GameObject FishCountainer;
    public float fishScale = 1f;

    /// <summary>
    /// Every spawned fish, kept so EndFish can destroy them.
    /// </summary>
    private List<GameObject> fish = new List<GameObject>();

    public void StartFish()
    {
        if (selectedFish.Count == 0)
            MonoSingleton<ItemSelectors>.Instance.FishSelector.SelectDefault();
        StartCoroutine(CreateFish());
    }

    public void EndFish()
    {
        StopAllCoroutines();
        DestroyFish();
    }

    public void SetFish(List<GameObject> selectedFish)
    {
        this.selectedFish = selectedFish;
    }

    private void DestroyFish()
    {
        for (var i = 0; i < fish.Count; ++i)
        {
            Destroy(fish[i]);
        }

        fish.Clear();
    }

    private IEnumerator CreateFish()
    {
        // even distribution     
        var uniqueFishCount = selectedFish.Count;
        // With the defaults, (50 - 2) / 10 = 4.8, giving depth slots 6.8, 11.6 … 50; StartZ itself
        // is never a slot.
        var zIncrement = (EndZ - StartZ) / NumberOfFish;

        // E.g. 10 fish over 3 prefabs gives 3 of each plus 1 extra, 3 × 3 + 1 = 10, so exactly one
        // depth slot is taken per fish.
        var noOfEachFishSelected = NumberOfFish / uniqueFishCount;
        var remainder = NumberOfFish % uniqueFishCount;

        var z = StartZ;
        List<float> zs = new List<float>();
        for (var l = 0; l < NumberOfFish; ++l)
        {
            z += zIncrement;
            zs.Add(z);
        }

        for (var i = 0; i < uniqueFishCount; ++i)
        {
            for (int j = 0; j < noOfEachFishSelected; ++j)
            {
                var fishPrefab = selectedFish[i];
                var newFish = Instantiate(fishPrefab);

                var fishZ = GetZ(ref zs);
                SpawnFish(fishZ, newFish);

                // Yields after every other fish and every other prefab to spread instantiation
                // across frames.
                if (j%2 == 0)
                    yield return null;
            }

            if (i % 2 == 0)
                yield return null;
        }

        for (int k = 0; k < remainder; ++k)
        {
            // Leftover fish use random prefabs from the selection.
            var fishPrefab = selectedFish[Random.Range(0, selectedFish.Count)];
            var newFish = Instantiate(fishPrefab);

            var fishZ = GetZ(ref zs);
            SpawnFish(fishZ, newFish);

            if (k%2 == 0)
                yield return null;
        }
    }

    private static float GetZ(ref List<float> zs)
    {
        // Takes a random slot and removes it, so no two fish share a depth.
        int random = Random.Range(0, zs.Count);
        float z = zs[random];
        zs.RemoveAt(random);

        return z;
    }

    private void SpawnFish(float z, GameObject newFish)
    {
        newFish.transform.SetParent(FishCountainer.transform);
        // Starts at the world origin; FishAI3D then pins z to the given depth.
        newFish.transform.position = Vector3.zero;
        newFish.transform.localScale = new Vector3(fishScale, fishScale, fishScale);
        newFish.GetComponent<FishAI3D>().SetZ(z);
        fish.Add(newFish);
    }
}
