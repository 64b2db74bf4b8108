/*
 * Small random and transform helpers built on UnityEngine.Random.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    public static bool GetRandomBoolean(float pProbability, float pMin)
    {
        // Draws between pMin and 1 and compares with pProbability; with pMin 0 and pProbability
        // 0.3, about three draws in ten return true.
        return Random.Range(pMin, 1f) < pProbability;
    }

    public static void SetParentAtZero(this Transform pTransform, Transform pParent)
    {
        // After reparenting, local position, rotation and scale are reset, so the transform sits
        // at the parent's origin with unit scale.
        pTransform.SetParent(pParent);
        pTransform.localPosition = Vector3.zero;
        pTransform.localRotation = Quaternion.identity;
        pTransform.localScale = Vector3.one;
    }

    public static T RandomItem<T>(this List<T> pList)
    {
        // The upper bound is exclusive, so any index from 0 to Count - 1 can come back; the list
        // must not be empty.
        return pList[Random.Range(0, pList.Count)];
    }
}
