using UnityEngine;

/// <summary>
/// The daily roulette's wheel: each spin uses one of its coins, turns to a random sector and pays
/// that sector's coins when it stops.
/// </summary>
public class Roulette : MonoBehaviour {

    public delegate void RouletteStoppedEvent();
    public static event RouletteStoppedEvent OnRouletteStopped;

    public int coins;
    public int maxCoins = 3;
    public int crystalPrice = 10;
    public BoxCollider theButton;
    public int[] sectorsCoins;
    public float spinTime = 3f;
    public int spinTurns = 3;
    public bool isSpinning;
    int sector;
    float spinTimer;

    public void ApplyRotation() {
        coins--;
        theButton.enabled = false;
        sector = Random.Range(0, sectorsCoins.Length);
        spinTimer = 0f;
        isSpinning = true;
    }

    private void Update() {
        if (!isSpinning) {
            return;
        }
        spinTimer += Time.deltaTime;
        float t = Mathf.Min(spinTimer / spinTime, 1f);
        // Eases out to the sector's angle after spinTurns full turns.
        float angle = (spinTurns * 360f + sector * 360f / sectorsCoins.Length) * (1f - (1f - t) * (1f - t));
        transform.localRotation = Quaternion.Euler(0, 0, -angle);
        if (t >= 1f) {
            isSpinning = false;
            RewardedVideoController.Instance.AddCurrency(sectorsCoins[sector], true);
            if (OnRouletteStopped != null) {
                OnRouletteStopped();
            }
        }
    }
}
