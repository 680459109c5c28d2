using UnityEngine;

/// <summary>
/// Counts the shots that follow each other within StrikeTime seconds; the count multiplies the damage.
/// </summary>
public class Strike : MonoBehaviour
{
    public int StrikeNbr = 1;
    public float StrikeTime = 2f;
    float timer;

    void Update()
    {
        if (StrikeNbr > 1)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                StrikeNbr = 1;
            }
        }
    }

    public void AddStrike()
    {
        StrikeNbr++;
        timer = StrikeTime;
    }
}
