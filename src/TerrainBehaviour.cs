/*
 * Animates a mesh by sliding each vertex along x. A counter runs from 0 to 1 over
 * TimeToChangeTerrain and lerps each vertex from its starting x toward that x plus a sine offset.
 * At 1, the sine phase advances, new offsets are computed, and the next cycle starts again from
 * the original vertices.
 */
using UnityEngine;

public class TerrainBehaviour : MonoBehaviour {
	[SerializeField]
	private MeshFilter TerrainMesh;
	[SerializeField]
	private float Amplitude;   //edges of motion
	[SerializeField]
	private float OffsetEachIteration;
	[SerializeField]
	private float TimeToChangeTerrain;
	/// <summary>
	/// CurrentVertices is captured once and never written, so every cycle lerps from the original
	/// shape.
	/// </summary>
	Vector3[] CurrentVertices;
	Vector3[] MoveToVertices;

	void Start () {
		CurrentVertices = TerrainMesh.mesh.vertices;
		MoveToVertices = TerrainMesh.mesh.vertices;
		GetRandomTerrainPos ();
	}
	
	float counter = 0;
	float offset = 0;
	void LateUpdate () {
		if(counter < 1) {
			SetVerticesPos(counter);
			counter += Time.deltaTime / TimeToChangeTerrain;
		} else {
			GetRandomTerrainPos();
			counter = 0;
		}
	}

	void SetVerticesPos(float lerpPos) {
		Vector3[] tempVertices = (Vector3[]) CurrentVertices.Clone();
		for(int i=0;i<CurrentVertices.Length;i++) {
            tempVertices[i].x = Mathf.Lerp (CurrentVertices[i].x,CurrentVertices[i].x + MoveToVertices[i].x, lerpPos);
        }
		TerrainMesh.mesh.vertices = tempVertices;
		// The bounds are recomputed so that culling uses the moved vertices.
		TerrainMesh.mesh.RecalculateBounds ();
		TerrainMesh.mesh.RecalculateNormals ();
	}

	void GetRandomTerrainPos() {
		offset += OffsetEachIteration;
		for (int i = 0; i < MoveToVertices.Length; i++) {
			// Neighbouring vertices differ in phase by one radian; with amplitude 0.5 and offset
			// 0, vertex 1 gets 0.5·sin(1), about 0.42.
			MoveToVertices[i].x = Amplitude * Mathf.Sin(i + offset);
		}
	}
}
