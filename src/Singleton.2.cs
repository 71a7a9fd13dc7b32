using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    static T theInstance;

    public static T Instance
    {
        get
        {
            if (theInstance != null)
            {
                if (typeof(GameDataManager).ToString() == "GameDataManager")
                {
                    return theInstance;
                }
                else 
                {
                    if (Singleton<GamePlayManager>.Instance.gameManagerInit && Singleton<GameDataManager>.Instance.gameDataInit)
                    {
                        return theInstance;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            theInstance = new GameObject(typeof(T).ToString()).AddComponent<T>();
            return theInstance;
        }
    }
}
