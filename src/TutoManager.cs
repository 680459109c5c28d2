/*
 * Singleton step tracker: Awake restores EndTuto from PlayerPrefs, and NextStep moves the index
 * on, saving EndTuto once the index passes the last step.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutoManager : SingletonMonoBehaviour<TutoManager>
{
    public bool EndTuto;
    public int IndexCurrentStep;
    public List<MonoBehaviour> Steps;

    public MonoBehaviour CurrentStep
    {
        // Throws once the index reaches Steps.Count, as it does after the last NextStep.
        get { return Steps[IndexCurrentStep]; }
    }

    protected override void Awake()
    {
        base.Awake();
        EndTuto = PlayerPrefs.GetInt("EndTuto", 0) == 1;
    }

    public void NextStep()
    {
        IndexCurrentStep++;
        if (IndexCurrentStep >= Steps.Count)
        {
            EndTuto = true;
            PlayerPrefs.SetInt("EndTuto", 1);
            PlayerPrefs.Save();
        }
    }
}
