/*
 * Asset that carries the last level's results and scene names from VictimManager to the score
 * screen.
 */
using UnityEngine;

namespace Belnevo.LaughterAssault
{
    [CreateAssetMenu(menuName = "Belnevo/score", fileName = "score")]
    public class ScoreSO : ScriptableObject
    {
        public int converted;
        public int escaped;
        public int total;
        public string currentLevel;
        public string nextLevel;
    }
}
