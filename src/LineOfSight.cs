/*
 * Creates one MeshExtruder per path of a polygon collider once the local player exists, so each
 * path gets a mesh reshaped around that player. Start polls every frame until
 * GameManager.GetLocalPlayer returns a player. It then builds a blank strip mesh per path and
 * hands the extruder the player transform, the path points and the mesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineOfSight : MonoBehaviour {

    [SerializeField]
    private MeshExtruder meshExtruderPrefab;
    public PolygonCollider2D collider;

    IEnumerator Start()
    {
        // Wait until the local player has spawned
        Player player = GameManager.GetLocalPlayer();
        while (player == null)
        {
            yield return null;
            player = GameManager.GetLocalPlayer();
        }

        for (int pathIndex = 0; pathIndex < collider.pathCount; pathIndex++)
        {
            // One extruder for every path.
            MeshExtruder meshExtruder = Instantiate(meshExtruderPrefab, transform.position, Quaternion.identity) as MeshExtruder;
            meshExtruder.transform.SetParent(collider.transform);

            Mesh mesh = GenerateMeshForPoints(collider.GetPath(pathIndex));
            // Marked dynamic because MeshExtruder rewrites its vertices every frame.
            mesh.MarkDynamic();
            meshExtruder.SetData(player.transform, collider.GetPath(pathIndex), mesh);
        }

    }

    /// <summary>
    /// Builds two zeroed vertices per point, which MeshExtruder fills later, and two triangles
    /// linking each pair to the next pair. The modulo closes the loop: with 3 points, point 2 uses
    /// vertices 4,5,0 and 0,5,1.
    /// </summary>
    private Mesh GenerateMeshForPoints(Vector2[] path)
    {
        // Allocate arrays
        Vector3[] vertices = new Vector3[path.Length * 2];
        Vector3[] normals = new Vector3[path.Length * 2];
        int[] indices = new int[path.Length * 2 * 3];
        Vector2[] uv = new Vector2[vertices.Length];

        // Fill in the mesh info
        for (int i = 0; i < path.Length; i++)
        {
            // Two vertices per point
            vertices[i * 2] = Vector3.zero;
            vertices[i * 2 + 1] = Vector3.zero;

            // u is 1 on the path vertex and 0 on its extruded twin.
            uv[i * 2] = Vector2.right;
            uv[i * 2 + 1] = Vector2.zero;


            int pIndex = i * 3 * 2;
            indices[pIndex++] = (i * 2 + 0) % vertices.Length;
            indices[pIndex++] = (i * 2 + 1) % vertices.Length;
            indices[pIndex++] = (i * 2 + 2) % vertices.Length;
            indices[pIndex++] = (i * 2 + 2) % vertices.Length;
            indices[pIndex++] = (i * 2 + 1) % vertices.Length;
            indices[pIndex++] = (i * 2 + 3) % vertices.Length;
        }

        // Build mesh
        Mesh mesh = new Mesh
        {
            vertices = vertices,
            triangles = indices,
            normals = normals,
            uv = uv
        };

        return mesh;
    }
}
