/*
 * Button handlers on the gift prefab that pass take and close presses to the controller singleton
 * and do nothing when it no longer exists.
 */
using UnityEngine;

public class SimpleGift_Pref : MonoBehaviour
{
    public GameObject afterOpen;
    public BoxCollider colliderTake;

    public void BtnTakeGift()
    {
        if (SimpleGift_Controller.Instance != null)
        {
            // Turning the collider off keeps a second press from taking the gift twice.
            colliderTake.enabled = false;
            SimpleGift_Controller.Instance.TakeGift(this);

        }
    }

    public void BtnClose()
    {
        if (SimpleGift_Controller.Instance != null)
        {
            SimpleGift_Controller.Instance.DestroyAll();
        }
    }
}
