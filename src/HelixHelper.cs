/*
 * Keeps scene-specific object lists for HelixGame and connects the shared maker and rewarded-video
 * checker to this scene's objects.
 */
using UnityEngine;

public class HelixHelper : MonoBehaviour {

    public static HelixHelper Instance;

    public GameObject[] objectsDisableInMaker;
    public GameObject[] makeContainers;
    public GameObject[] rvcWindows;

    private void Awake() {
        Instance = this;
    }

    public void DisableObjectsInMaker () {
        foreach (var ob in objectsDisableInMaker) {
            ob.SetActive(false);
        }
    }

    public  void MakeContainersSetActive(bool _active) {
        foreach (var mk_containter in makeContainers) {
            mk_containter.SetActive(_active);
        }        
    }

    /// <summary>
    /// Called from HelixGame.Start, so HelixGame.Instance is already set. It points maker mode slot
    /// 1 at HelixGame's containers and gives the checker this scene's windows.
    /// </summary>
    public void HelixGameWasLoaded() {
        SlimeMaker.Instance.settingsForMakeMode[1].makerContainer = HelixGame.Instance.fh_makerContainer;
        SlimeMaker.Instance.settingsForMakeMode[1].userSlimesParent = HelixGame.Instance.fh_userSlimesParent;
        SlimeMaker.Instance.settingsForMakeMode[1].progressBarPosition = HelixGame.Instance.fh_PositionForProgressBar;

        HelixGame.Instance.rvc_checker.rvcWindows = rvcWindows;

    }
}
