/*
 * Replaces this object's sprite mesh with the same-named one under the selected player's Resources
 * folder. It does this at Start and again every 1.5 s after a 1 s delay, so the preview follows a
 * changed selection.
 */
using Anima2D;
using UnityEngine;

public class ShopCharacterSkin : MonoBehaviour
{

    SpriteMeshInstance spriteMeshInstance;
    // Use this for initialization
    void Start()
    {
        spriteMeshInstance = GetComponent<SpriteMeshInstance>();
        spriteMeshInstance.spriteMesh = Resources.Load("SpriteTex/" + GameManager.instance.selectedPlayer + "/" + spriteMeshInstance.spriteMesh.name) as SpriteMesh;
        InvokeRepeating("CustomUpdate", 1, 1.5f);
    }

    public void CustomUpdate()
    {
        spriteMeshInstance = GetComponent<SpriteMeshInstance>();
        spriteMeshInstance.spriteMesh = Resources.Load("SpriteTex/" + GameManager.instance.selectedPlayer + "/" + spriteMeshInstance.spriteMesh.name) as SpriteMesh;
    }
}
