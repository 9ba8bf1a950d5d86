/*
 * Names the four attachment kinds, matching the loader's four factory calls.
 */
namespace Spine {
	public enum AttachmentType {
		region, boundingbox, mesh, weightedmesh
	}
}
