/*
 * Holds named upgrade rules; each Feature gives a value step, a price growth rate and a limit.
 */
using UnityEngine;
using System.Collections.Generic;

public class FeatureCanon : MonoBehaviour {
    public List<Feature> MyFeatures;
}

[System.Serializable]
public class Feature
{
    public string Name;
    public float Step;
    public float StepPrice;
    public float MaxValue;
}
