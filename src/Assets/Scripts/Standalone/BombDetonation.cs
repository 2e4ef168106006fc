/*
 * Detonates every cached bomb on a right click, then makes every victim panic. It works once per
 * enable, because the cached array is cleared after use.
 */
using UnityEngine;

namespace Belnevo.LaughterAssault
{
    public class BombDetonation : MonoBehaviour
    {
        private Bomb[] bombs;
        private VictimManager victimManager;

        void OnEnable()
        {
            // Bombs are gathered when the component is enabled, so bombs placed afterwards are
            // missed until it is enabled again.
            bombs = FindObjectsByType<Bomb>(FindObjectsSortMode.None);
            victimManager = FindObjectOfType<VictimManager>();
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButton(1))
            {
                if(bombs != null)
                {
                    if(bombs.Length > 0)
                    {
                        foreach(Bomb bomb in bombs)
                        {
                            bomb.Detonate();
                        }

                        victimManager.EveryonePanics();

                        bombs = null;
                    }
                }
            }
        }
    }
}
