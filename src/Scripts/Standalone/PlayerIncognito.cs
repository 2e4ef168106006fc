/*
 * Runs the player's one-time switch from disguise to clown. The first left click plays the horn,
 * swaps the visible forms and starts two timers. One timer enables the music after
 * clownMusicDelay. The other freezes movement for revealDuration, then shows the cannon and turns
 * movement and bomb detonation back on. VictimManager reads IsRevealed to decide when nearby
 * victims panic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belnevo.LaughterAssault
{
    public class PlayerIncognito : MonoBehaviour
    {
        [SerializeField] private GameObject incognitoForm;
        [SerializeField] private GameObject revealedForm;

        [SerializeField] private GameObject cannon;
        [SerializeField] private GameObject bombHand;
        [SerializeField] private GameObject revealHorn;

        [SerializeField] private float revealDuration;
        [SerializeField] private float clownMusicDelay;

        private playerMovingScript movingScript;
        private BombDetonation bombDetonation;

        private bool revealed = false;
        void Start()
        {
            movingScript = GetComponent<playerMovingScript>();
            bombDetonation = GetComponent<BombDetonation>();
            // Detonation stays off until the reveal finishes, so a right click while disguised
            // does not detonate bombs.
            bombDetonation.enabled = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (!revealed && Input.GetMouseButton(0))
            {
                PlayRevealHorn();
                // The flag is set at once, so later frames with the button still held do not
                // repeat the reveal.
                revealed = true;
                incognitoForm.SetActive(false);
                bombHand.SetActive(false);

                revealedForm.SetActive(true);

                StartCoroutine(MusicDelay());
                StartCoroutine(RevealDelay());
            }
        }

        public bool IsRevealed()
        {
            return revealed;
        }

        private IEnumerator RevealDelay()
        {
            movingScript.enabled = false;

            yield return new WaitForSeconds(revealDuration);
            cannon.SetActive(true);
            movingScript.enabled = true;

            bombDetonation.enabled = true;
        }

        private IEnumerator MusicDelay()
        {
            yield return new WaitForSeconds(clownMusicDelay);
            revealedForm.GetComponent<AudioSource>().enabled = true;
        }

        private void PlayRevealHorn()
        {
            revealHorn.GetComponent<AudioSource>().Play();

        }
    }
}
