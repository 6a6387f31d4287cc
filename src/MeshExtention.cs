/*
 * Finds every local-space mesh position that maps to a given UV by turning each triangle's UVs
 * into barycentric weights for the point and blending the vertex positions of each triangle that
 * contains it.
 */
using UnityEngine;
using System.Collections.Generic;

public static class  MeshExtention {

	public static Vector3 GetBarycentric(Vector2 v1,Vector2 v2, Vector2 v3, Vector2 p) {
		Vector3 resultVector = new Vector3();
		// For UVs (0,0), (1,0), (0,1) and p (0.25,0.25), the weights are 0.5, 0.25, 0.25;
		// collinear UVs give a zero denominator, whose infinity or NaN InTriangle rejects.
		resultVector.x = ((v2.y - v3.y) * (p.x - v3.x) + (v3.x - v2.x) * (p.y - v3.y)) / ((v2.y - v3.y) * (v1.x - v3.x) + (v3.x - v2.x) * (v1.y - v3.y));
		resultVector.y = ((v3.y - v1.y) * (p.x - v3.x) + (v1.x - v3.x) * (p.y - v3.y)) / ((v3.y - v1.y) * (v2.x - v3.x) + (v1.x - v3.x) * (v2.y - v3.y));
		resultVector.z = 1 - resultVector.x - resultVector.y;
		return resultVector;
	}

	public static bool InTriangle(Vector3 barycentric) {
		// Edges count as inside, so a UV on a shared edge yields one point per triangle.
		return barycentric.x >= 0.0f && barycentric.x <= 1.0f && barycentric.y >= 0.0f && barycentric.y <= 1.0f && barycentric.z >= 0.0f;
	}


	public static Vector3[] GetMappedPoints(this Mesh aMesh, Vector2 aUVPos) {
		List<Vector3> results = new List<Vector3>();
		Vector3[] vertices = aMesh.vertices;
		Vector2[] uv = aMesh.uv;
		int[] tri = aMesh.triangles;
		for (int i = 0; i < tri.Length; i += 3) {
			int t1 = tri[i];
			int t2 = tri[i + 1];
			int t3 = tri[i + 2];

			Vector3 barycentricCord = GetBarycentric(uv[t1], uv[t2], uv[t3], aUVPos);
			
			if(InTriangle(barycentricCord)) {
				Vector3 pos = barycentricCord.x  * vertices[t1] + barycentricCord.y * vertices[t2] + barycentricCord.z * vertices[t3] ;
				results.Add(pos);
			}
		}
		return results.ToArray();
	}
}
