/*
 * Holds ad tuning values and hands out fresh ad instances. GetRandomMidavikAdInstance drops every
 * entry whose prefab's OK action is in the excluded list, then picks one of the rest by weight.
 * GetNoConnectionAd instantiates the separate no-connection prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdsConfig : ScriptableObject
{
    public int MaxFreeLevel;
    public float FreeInsaleProbability;
    public int LongAdWeight;
    public int ShortAdWeight;
    public int MidavikAdWeight;

    [SerializeField] private List<MidavikAdConfig> _midavikAds;
    [SerializeField] private MidavikAd _noConnectionAd;

    public MidavikAd GetRandomMidavikAdInstance(List<MidavikAdCloseType> pExcluded)
    {
        var candidates = _midavikAds.FindAll(x => !pExcluded.Contains(x.MidavikAdPrefab.OkButtonAction));

        int totalWeight = 0;
        foreach (var config in candidates)
        {
            totalWeight += config.Weight;
        }

        // Weighted pick; the last candidate when all weights are zero
        var chosen = candidates[candidates.Count - 1];
        // The roll runs from 0 up to one below the total. With weights 30, 20 and 10 (total 60), a
        // roll of 35 passes 30, stops at 50 and picks the second entry. At least one candidate
        // must remain.
        int rng = Random.Range(0, totalWeight);
        int sum = 0;
        foreach (var config in candidates)
        {
            sum += config.Weight;
            if (rng < sum)
            {
                chosen = config;
                break;
            }
        }

        return Instantiate(chosen.MidavikAdPrefab);
    }

    public MidavikAd GetNoConnectionAd()
    {
        return Instantiate(_noConnectionAd);
    }
}
