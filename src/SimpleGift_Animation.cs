/*
 * Starts the chest-opening animation through the Animator trigger and reveals the close button.
 */
using UnityEngine;

public class SimpleGift_Animation : MonoBehaviour
{
    public Animator animator;

    public GameObject btnClose;

    public void PlayAnimation_OpenChest()
    {
        animator.SetTrigger("Action");
        btnClose.SetActive(true);
    }
}
