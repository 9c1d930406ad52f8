using UnityEngine;

/// <summary>
/// No behaviour; closing is done by MainMenuManager.HideChooseDifficulty.
/// </summary>
public class CloseChooseDifficultyButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
