// Stand-in for Anima2D's skinned sprites: a mesh asset and the components that hold it. Nothing
// is drawn.
namespace Anima2D
{
    public class SpriteMesh : UnityEngine.Object { }

    public class SpriteMeshInstance : UnityEngine.Component
    {
        public SpriteMesh spriteMesh;
    }

    public class SpriteMeshAnimation : UnityEngine.Component { }
}
