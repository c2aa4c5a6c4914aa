using UnityEngine;

namespace TapLegend
{
    // The one T in the scene, looked up again once the one it holds is destroyed.
    public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }
    }
}
