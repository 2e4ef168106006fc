/*
 * Loads the scene named in sceneName whenever the Button on the same GameObject is clicked, with
 * the listener wired in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Belnevo.LaughterAssault
{
    public class ChangeSceneButton : MonoBehaviour
    {
        [SerializeField] private string sceneName;

        private Button button;
        // Start is called before the first frame update
        void Start()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
