// Stand-in for the spine-csharp types that src/Spine's interfaces only name: the attachment kinds,
// the atlas page and the animation event. Nothing in the game builds or reads them, so they are
// empty.
namespace Spine
{
    public class RegionAttachment
    {
    }

    public class MeshAttachment
    {
    }

    public class WeightedMeshAttachment
    {
    }

    public class BoundingBoxAttachment
    {
    }

    public class AtlasPage
    {
    }

    public class Event
    {
    }
}
