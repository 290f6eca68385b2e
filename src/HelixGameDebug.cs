/*
 * Editor tool that jumps to a chosen level by winning the level before it, since GameOver(true)
 * increments and saves the level.
 */
using UnityEngine;

public class HelixGameDebug : MonoBehaviour {

    public int value_SetCurrentLevel;
	
    [ContextMenu ("SetCurrentLevel")]
	public void SetCurrentLevel () {
        if (HelixGame.Instance != null) {
            HelixGame.Instance.currentLevel = value_SetCurrentLevel - 1;
            HelixGame.Instance.GameOver(true);
        }
    }
}
