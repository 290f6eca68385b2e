/*
 * One breakable segment of a tower block: it holds its physics, renderer and collider, can be
 * flung off with random force, can sway back and forth, and can be restored after a second chance.
 */
using UnityEngine;
using System;

public class HelixPart : MonoBehaviour {

    public Rigidbody rb;
    public Vector3 vecForceMin;
    public Vector3 vecForceMax;
    public HelixBlock parentBlock;
    public bool isDeath = false;
    public MeshRenderer mr;
    public MeshCollider mc;

    [Header("Rotation")]
    public TweenRotation tweenRot;
    public float rotateAngle;

    [Header("Effect")]
    public float destroyAlpha;

    [Header("For Crystal")]
    public Transform pointForCrystal;
    
    public void ChangeColor(Color _clr) {
        mr.material.color = _clr;
    }

    /// <summary>
    /// Makes the part a free physics body and disables its collider. It pushes the part with a
    /// random force chosen per axis between vecForceMin and vecForceMax, and stops any sway. An
    /// immortal destroy swaps in the transparent material at destroyAlpha, keeping the old RGB
    /// colour that was read before the swap.
    /// </summary>
    public void ThrowPart (bool _isImmortalDestroy) {
        rb.isKinematic = false;
        mc.enabled = false;
        rb.AddRelativeForce(new Vector3(UnityEngine.Random.Range(vecForceMin.x, vecForceMax.x), UnityEngine.Random.Range(vecForceMin.y, vecForceMax.y), UnityEngine.Random.Range(vecForceMin.z, vecForceMax.z)));
        rb.AddRelativeTorque(UnityEngine.Random.onUnitSphere * 10);

        if (_isImmortalDestroy) {
            var clr = mr.material.color;
            clr.a = destroyAlpha;
            mr.material = ColorsSettings.Instance.basicTransparentMaterial;
            mr.material.color = clr;
        }

        if (tweenRot.enabled) {
            tweenRot.enabled = false;
        }
    }

    /// <summary>
    /// Replaces the material with property slot 1's material and clears isDeath, so this part
    /// counts as a live part again.
    /// </summary>
    public void SecondChanceWasActivated () {
        mr.material = BlockGenerator.Instance.typePart_Properties[1].material;
        this.GetComponent<HelixPart>().isDeath = false;
    }

    /// <summary>
    /// Sways around the current angle by half of rotateAngle each way: with 40, the part swings
    /// from +20 to -20. The duration is changed by up to 20% of its current value on each call.
    /// </summary>
    public void ActivateRotation () {
        tweenRot.from = transform.localRotation.eulerAngles + Vector3.up * rotateAngle * 0.5f;
        tweenRot.to = transform.localRotation.eulerAngles - Vector3.up * rotateAngle * 0.5f;
        tweenRot.duration += UnityEngine.Random.Range(-0.2f * tweenRot.duration, 0.2f * tweenRot.duration);
        tweenRot.ResetToBeginning();
        tweenRot.PlayForward();
    }
}
