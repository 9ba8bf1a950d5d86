/*
 * Declares factory calls that build each attachment kind for a skin by name; only bounding boxes
 * take no path.
 */
using System;

namespace Spine {
	public interface AttachmentLoader {
		RegionAttachment NewRegionAttachment (Skin skin, String name, String path);

		MeshAttachment NewMeshAttachment (Skin skin, String name, String path);

		WeightedMeshAttachment NewWeightedMeshAttachment (Skin skin, String name, String path);

		BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, String name);
	}
}
