using Pet;
using UnityEngine;

public class CustomCurrencyController : MonoBehaviour {

    public static CustomCurrencyController Instance;

    private void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Pays the spin in crystals if there are enough.
    /// </summary>
    public bool SpinRoulette(int _price) {
        if (CustomCurrencyData.Instance.customCurrency < _price) {
            return false;
        }
        CustomCurrencyData.Instance.AddCustomCurrency(-_price, false);
        return true;
    }
}
