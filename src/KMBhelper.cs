/*
 * Shortens large numbers with an M, B or T suffix and up to two decimals, e.g. 1234567 gives
 * "1.23M", while anything at or above 1e15 is capped to "999T".
 */
using UnityEngine;

public class KMBhelper
{

    public static string KMBMaker(float num)
    {
        float numberShow;
        string symbolShow;

        if (num >= 1000000000000000f)
        {
            numberShow = 999f;
            symbolShow = "T";
        }
        else if (num >= 1000000000000f)
        {
            numberShow = (num / 1000000000000f);
            symbolShow = "T";
        }
        else if (num >= 1000000000f)
        {
            numberShow = (num / 1000000000f);
            symbolShow = "B";
        }
        else
            if (num >= 1000000)
        {
            Debug.LogError(num / 1000000);
            numberShow = (num / 1000000);
            Debug.LogError(numberShow);

            symbolShow = "M";
        }
        else
        {
            numberShow = num;
            symbolShow = "";
        }
        // The format adds thousands separators and drops trailing zeros, so 999999 stays
        // "999,999".
        return (string.Format("{0:#,0.##}", numberShow) + symbolShow);
    }
}
