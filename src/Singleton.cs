/*
 * Gives each type T a static Instance that finds the first active T in the scene on first use and
 * caches it. When the scene has none, one is made on a new GameObject named after T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
   /// <summary>
   /// Being static in a generic class, each closed type Singleton&lt;T&gt; keeps its own cached
   /// instance.
   /// </summary>
   protected static T instance;
    public static T Instance
    {
        get
        {

            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                // If nothing is found, an error is logged and a new T is made on a GameObject
                // named after T.
                if (instance == null)
                {Debug.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
                    instance = new GameObject(typeof(T).ToString()).AddComponent<T>();
                        }
            }

            return instance;
        }
    }
}
