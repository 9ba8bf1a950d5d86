/*
 * Mesh generation contracts for skeletons: a single-mesh generator with settable scale, and a
 * submeshed path that builds instructions from a skeleton first, then the mesh from them.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

namespace Spine.Unity {
	public interface ISimpleMeshGenerator {
		float Scale { set; }
		Mesh GenerateMesh (Skeleton skeleton);
		Mesh LastGeneratedMesh { get; }
	}

	/// <summary>
	/// One submesh: a slot range from startSlot to endSlot, one material, and its counts.
	/// </summary>
	public struct SubmeshInstructions {
		public Skeleton skeleton;
		public int startSlot;
		public int endSlot;
		public Material material;
		public int triangleCount;
		public int vertexCount;
		public int firstVertexIndex;
	}

	public interface ISubmeshedMeshGenerator {
		SubmeshedMeshInstructions GenerateInstructions (Skeleton skeleton);
		SubmeshedMesh GenerateMesh (SubmeshedMeshInstructions wholeMeshInstruction);
		List<Slot> Separators { get; }
	}

	public interface ISingleSubmeshGenerator {
		void FillMesh (SubmeshInstructions instructions, Mesh meshToFill);
	}
}
