using UnityEngine;

/// <summary>
/// Builds tower blocks from the block prefab, the last one from a prefab without a gap. Each part gets a
/// type drawn by the given weights.
/// </summary>
public class BlockGenerator : MonoBehaviour {

    public static BlockGenerator Instance;

    public GameObject blockPrefab;
    public GameObject lastBlockPrefab;
    public TypePartProperties[] typePart_Properties;

    private void Awake() {
        Instance = this;
    }

    public GameObject GenerateBlock(float[] chance, PositionInfo _posInfo) {
        var go = Instantiate(_posInfo == PositionInfo.Last ? lastBlockPrefab : blockPrefab);
        // Each block is turned at random, so its gaps do not line up with the ones above.
        go.transform.localRotation = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
        var block = go.GetComponent<HelixBlock>();
        block.positionInfo = _posInfo;
        foreach (var part in block.partsInBlock) {
            var type = typePart_Properties[DrawType(chance)];
            part.parentBlock = block;
            part.isDeath = type.isDeath;
            part.mr.material = type.material;
            if (!type.isDeath) {
                part.ChangeColor(ColorsSettings.Instance.colorSettings[ColorsSettings.Instance.currentSettings].partColor);
            }
            if (type.isSwinging) {
                part.ActivateRotation();
            }
        }
        return go;
    }

    /// <summary>
    /// Picks an index with a probability proportional to its weight; a zero weight is never picked.
    /// </summary>
    int DrawType(float[] chance) {
        float sum = 0;
        foreach (var c in chance) {
            sum += c;
        }
        float value = Random.Range(0f, sum);
        for (int i = 0; i < chance.Length; i++) {
            if (chance[i] > 0 && value <= chance[i]) {
                return i;
            }
            value -= chance[i];
        }
        return chance.Length - 1;
    }
}

[System.Serializable]
public class TypePartProperties {
    public Material material;
    public bool isDeath;
    public bool isSwinging;
}
