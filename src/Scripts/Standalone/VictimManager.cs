/*
 * Tracks all victims found at Start and spreads panic among them each frame. Victims near the
 * revealed player panic, and any victim that has panicked for longer than panicDelay panics calm
 * victims within panicRadius. It counts the escapes and conversions that Victim reports. Once
 * every tracked victim has been destroyed, it writes the tallies and scene names into scoreSO and
 * loads the Score scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Belnevo.LaughterAssault
{
    public class VictimManager : MonoBehaviour
    {
        [SerializeField] private float panicDelay;
        [SerializeField] private float panicRadius;
        [SerializeField] private float clownPanicRadius;
        [SerializeField] private string nextLevel;
        [SerializeField] private ScoreSO scoreSO;

        private Victim[] victims;
        private PlayerIncognito player;
        private int converted;
        private int escaped;

        void Start()
        {
            // Captured once, so victims spawned later are not tracked or counted.
            victims = GameObject.FindObjectsOfType<Victim>();
            player = GameObject.FindObjectOfType<PlayerIncognito>();

            converted = 0;
            escaped = 0;
        }

        void Update()
        {
            // Recounted every frame from the array length; destroyed victims compare equal to null
            // in Unity and are subtracted.
            int remaining = victims.Length;
            for(int i = 0; i < victims.Length; i++)
            {
                Victim v1 = victims[i];
                if(v1 == null)
                {
                    remaining--;
                }

                if (player.IsRevealed())
                {
                    if(v1 != null)
                    {
                        Vector3 p1 = player.transform.position;
                        Vector3 p2 = v1.transform.position;

                        float distance = Vector3.Distance(p1,p2);

                        if (distance < clownPanicRadius)
                        {
                            // Called every frame while the victim is in range, so its exit path is
                            // recomputed each time.
                            v1.Panic();
                        }
                    }
                }

                // Checks every ordered pair, about n squared tests per frame. A victim spreads
                // panic only once its TimeSincePanicStart is past panicDelay, so a newly panicked
                // victim waits before passing panic on.
                for (int j = 0; j < victims.Length; j++)
                {
                    Victim v2 = victims[j];

                    if (v1 != null && v2 != null  && v1.IsPanicking && !v2.IsPanicking && v1.TimeSincePanicStart > panicDelay)
                    {
                        Vector3 p1 = v1.transform.position;
                        Vector3 p2 = v2.transform.position;

                        float distance = Vector3.Distance(p1, p2);

                        if (distance < panicRadius)
                        {
                            v2.Panic();
                        }
                    }
                }
            }

            // With an empty victims array this is true on the first frame, so the score scene
            // loads at once.
            if(remaining <= 0)
            {
                scoreSO.nextLevel = nextLevel;
                scoreSO.converted = converted;
                scoreSO.escaped = escaped;
                scoreSO.total = victims.Length;
                scoreSO.currentLevel = SceneManager.GetActiveScene().name;
                SceneManager.LoadScene("Score");
            }
        }

        public void EveryonePanics()
        {
            foreach (Victim v in victims)
            {
                if(v != null)
                {
                    if (!v.IsPanicking)
                    {
                        v.Panic();
                    }
                }
            }
        }

        public void Converted()
        {
            converted++;
        }

        public void Escaped()
        {
            escaped++;
        }
    }
}
