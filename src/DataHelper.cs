/*
 * Lazily created singleton with a protected constructor, plus a static helper that deserializes a
 * JSON string into a Chapter with Unity's JsonUtility.
 */
using UnityEngine;

public class DataHelper
{
    protected DataHelper()
    {

    }

    private static DataHelper _instance = null;

    public static DataHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DataHelper();
            }
            return _instance;
        }
    }

    public static Chapter GetChapter(string json)
    {
        return JsonUtility.FromJson<Chapter>(json);
    }

}
