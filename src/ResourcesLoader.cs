/*
 * Loads a prefab from Resources by path, giving null when none is there.
 */
using UnityEngine;

public static class ResourcesLoader {

    public static GameObject LoadGameObject(string _path) {
        return Resources.Load<GameObject>(_path);
    }
}
