/*
 * Keeps one instance across scene loads: the first Awake claims Instance and survives loads, while
 * later duplicates destroy their own GameObject.
 */
using UnityEngine;

namespace RensaTo.Scripts
{
    public class CustomFeedController : MonoBehaviour
    {
        public static CustomFeedController Instance;
        private void Awake()
        {
            InstantiateController();
        }

        void InstantiateController()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
            else if (this != Instance)
            {
                Destroy(gameObject);
            }
        }
    }
}
