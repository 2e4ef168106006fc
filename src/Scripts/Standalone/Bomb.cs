/*
 * When Detonate is called, places an explosionPrefab instance at the bomb's position and then
 * destroys the bomb.
 */
using UnityEngine;

namespace Belnevo.LaughterAssault
{
    public class Bomb : MonoBehaviour
    {
        [SerializeField] private GameObject explosionPrefab;
        public void Detonate()
        {
            GameObject explosion = Instantiate(explosionPrefab);
            explosion.transform.position = gameObject.transform.position;

            Destroy(gameObject);
        }
    }
}
