using UnityEngine;

/// <summary>
/// The tower's ball. It bounces on the parts it lands on and tells HelixGame when it wins, loses or
/// takes a crystal.
/// </summary>
public class HelixBall : MonoBehaviour {

    public Rigidbody rb;
    public MeshRenderer mr;
    public MeshRenderer[] models;
    public float jumpSpeed = 5f;
    public Color basicColor;
    Vector3 startPosition;

    private void Awake() {
        startPosition = transform.position;
    }

    private void OnCollisionEnter(Collision collision) {
        HelixPart part = collision.gameObject.GetComponent<HelixPart>();
        if (part == null) {
            return;
        }
        if (part.parentBlock.positionInfo == PositionInfo.Last) {
            HelixGame.Instance.GameOver(true);
        } else if (part.isDeath) {
            HelixGame.Instance.loseBlock = part.parentBlock;
            HelixGame.Instance.GameOver(false);
        } else {
            Jump();
        }
    }

    // Crystals are the only triggers in the tower.
    private void OnTriggerEnter(Collider other) {
        HelixGame.Instance.TakeCrystal(other.gameObject);
    }

    void Jump() {
        rb.velocity = Vector3.up * jumpSpeed;
    }

    public void Reset() {
        transform.position = startPosition;
        rb.velocity = Vector3.zero;
    }

    public void SecondChanceWasActivated() {
        Jump();
    }

    public void SetModel(int _index) {
        for (int i = 0; i < models.Length; i++) {
            models[i].gameObject.SetActive(i == _index);
        }
        mr = models[_index];
    }

    public void SetBasicColor(Color _color) {
        basicColor = _color;
    }
}
