using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One floor of the tower: its parts, and where in the tower it was built.
/// </summary>
public class HelixBlock : MonoBehaviour {

    public List<HelixPart> partsInBlock = new List<HelixPart>();
    public PositionInfo positionInfo;
    public float destroyDelay = 2f;

    public void ThrowBlock(bool _isImmortalDestroy) {
        foreach (var part in partsInBlock) {
            part.ThrowPart(_isImmortalDestroy);
        }
        HelixGame.Instance.BlockWasThrow(_isImmortalDestroy);
        Destroy(gameObject, destroyDelay);
    }

    public void SecondChanceWasActivated() {
        foreach (var part in partsInBlock) {
            if (part.isDeath) {
                part.SecondChanceWasActivated();
            }
        }
    }
}
