/*
 * Reshapes a strip mesh every frame by pushing a copy of each path point away from a viewpoint
 * transform. SetData must run first, because it supplies the viewpoint, the points and the mesh.
 * Until then Update skips work, since points is null.
 */
using UnityEngine;

public class MeshExtruder : MonoBehaviour
{

    public bool debug;
    private Transform pov;
    public float extrusion;
    private Vector2[] points;
    private Mesh mesh;

    void Update()
    {
        if (points != null)
        {
            UpdateMesh();
        }
    }

    private void UpdateMesh()
    {
        Vector3 direction = pov.position - transform.position;
        direction.z = 0;

        // The getter returns a copy, so the edited array is written back at the end.
        Vector3[] vertices = mesh.vertices;
        for(int i = 0; i < points.Length; i++)
        {
            // delta points from the viewpoint's offset toward the path point. With extrusion 5,
            // the copy sits 5 units further out along that line.
            Vector3 delta = (Vector3)points[i] - direction;
            delta = delta.normalized;
            Vector3 strechPoint = (Vector3)points[i] + delta * extrusion;

            vertices[i*2] = points[i];
            vertices[i*2+1] = strechPoint;
        }

        if (debug)
        {
            string vertexText = string.Empty;
            string triangleText = string.Empty;

            foreach (Vector3 v in vertices)
            {
                vertexText += v.ToString() + " ";
            }
            print(vertexText);

            for(int i = 0; i < mesh.triangles.Length; i++)
            {
                triangleText += mesh.triangles[i].ToString() + (i % 3 == 2 ? "\n" : " ");
            }
            print(mesh.triangles.Length);
            print(triangleText);
        }

        mesh.vertices = vertices;
    }

   
    public void SetData(Transform pov, Vector2[] points, Mesh mesh)
    {
        this.pov = pov;
        this.points = points;
        this.mesh = mesh;

        GetComponent<MeshFilter>().mesh = mesh;
    }

}
