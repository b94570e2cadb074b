using Anima2D;
using UnityEngine;

public class PlayerSkinHandler : MonoBehaviour
{

    SpriteMeshInstance spriteMeshInstance;
    // Use this for initialization
    void Start()
    {
        spriteMeshInstance = GetComponent<SpriteMeshInstance>();
        // Loads the mesh of the same name under SpriteTex/<selectedPlayer>/. If it is missing, the
        // cast leaves spriteMesh null.
        spriteMeshInstance.spriteMesh = Resources.Load("SpriteTex/"+GameManager.instance.selectedPlayer+"/"+ spriteMeshInstance.spriteMesh.name) as SpriteMesh;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
