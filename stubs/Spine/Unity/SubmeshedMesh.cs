// Stand-in for spine-unity's SubmeshedMeshInstructions and SubmeshedMesh, which the mesh generator
// interfaces in src/Spine/Unity name. No mesh is generated here, so they are empty.
namespace Spine.Unity
{
    public class SubmeshedMeshInstructions
    {
    }

    public struct SubmeshedMesh
    {
    }
}
