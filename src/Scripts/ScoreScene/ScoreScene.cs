/*
 * Shows the totals stored in the shared ScoreSO asset and wires two buttons. One reloads the level
 * that produced the totals, and the other loads the level VictimManager recorded as next.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Belnevo.LaughterAssault
{
    public class ScoreScene : MonoBehaviour
    {
        [SerializeField] private Button repeat;
        [SerializeField] private Button nextLevel;
        [SerializeField] private ScoreSO score;
        [SerializeField] private TMP_Text total;
        [SerializeField] private TMP_Text converted;
        [SerializeField] private TMP_Text escaped;
        // Start is called before the first frame update
        void Start()
        {
            // Values are read once in Start, so later changes to the asset are not shown.
            total.text = "Total: " + score.total.ToString();
            converted.text = "Converted: " + score.converted.ToString();
            escaped.text = "Escaped: " + score.escaped.ToString();
            repeat.onClick.AddListener(RepeatLevel);
            nextLevel.onClick.AddListener(NextLevel);
        }

        private void RepeatLevel()
        {
            SceneManager.LoadScene(score.currentLevel);
        }

        private void NextLevel()
        {
            SceneManager.LoadScene(score.nextLevel);
        }
    }
}
