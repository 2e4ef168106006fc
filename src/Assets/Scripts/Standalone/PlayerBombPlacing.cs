using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belnevo.LaughterAssault
{
    public class PlayerBombPlacing : MonoBehaviour
    {
        [SerializeField] private GameObject parentObject;
        private Camera mainCamera;

        [SerializeField] private GameObject bombSpawn;
        [SerializeField] private GameObject bombPrefab;
        [SerializeField] private float bombCooldown;
        [SerializeField] private int bombLimit;
        [SerializeField] private GameObject present;

        private bool canUseBomb;
        private int remainingBombs;
    
        // Start is called before the first frame update
        void Start()
        {
            mainCamera = Camera.main;
            canUseBomb = true;
            remainingBombs = bombLimit;

            // With a limit of zero or less, the present is hidden from the start.
            if (remainingBombs <= 0)
            {
                present.SetActive(false);
            }
        }

        Vector2 To2DVec(Vector3 vec)
        {
            return new Vector2(vec.x, vec.y);
        }

        /// <summary>
        /// Turns this object about Z toward the cursor. Example: with the cursor straight above the
        /// player, direction is (0, -d), Atan2 gives -90°, and adding 90 gives 0°.
        /// </summary>
        void FaceCursor()
        {
            //Gets the Cursor and Player's Screen Positions
            Vector2 screenPosition = To2DVec(mainCamera.WorldToScreenPoint(parentObject.transform.position));
            Vector2 mousePosition = To2DVec(Input.mousePosition);

            //Direction from cursor to player
            Vector2 direction = screenPosition - mousePosition;

            //Rotation of that direction converted to unity angle (radians to degrees)
            float angle = (Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg) + 90;

            //I don't remeber why i couldn't use the rotation but for some reason i had to use localRotation????
            gameObject.transform.localRotation = Quaternion.Euler(0, 0, angle);
        }

        // Update is called once per frame
        void Update()
        {
            FaceCursor();

            //Bomb placing
            if (Input.GetMouseButton(1) && canUseBomb && remainingBombs > 0)
            {
                // Holding the right button places one bomb per cooldown, not one per click. The
                // same button also detonates bombs once BombDetonation is enabled.
                GameObject p = Instantiate(bombPrefab);
                p.transform.position = bombSpawn.transform.position;

                remainingBombs--;

                StartCoroutine(BombCooldown());
            }

        }

        /// <summary>
        /// The present stays hidden during the cooldown and reappears only if bombs remain, so it
        /// shows that a bomb is ready.
        /// </summary>
        IEnumerator BombCooldown()
        {
            canUseBomb = false;
            present.SetActive(false);
            yield return new WaitForSeconds(bombCooldown);
            canUseBomb = true;

            if(remainingBombs > 0)
                present.SetActive(true);
        }

    
    }
}
