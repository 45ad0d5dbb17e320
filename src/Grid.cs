/*
 * Fills its own transform with a rectangle of grid point children, one per integer coordinate, and
 * can remove those children or every Element in the scene. Generate runs once at Start.
 */
using System.Linq;
using UnityEngine;
public class Grid : MonoBehaviour
{
    public GridPoint gp_prefab;
    public int x_length;
    public int y_length;

    private void Start() {
        Generate();
    }

    public void Generate(){
        for(int i = 0; i < x_length; i++){
            for(int j = 0; j < y_length; j++){
                // Each point sits at world position (i, j), so a 3 by 2 grid spans x 0 to 2 and y
                // 0 to 1.
                GameObject next_point = Instantiate(gp_prefab.gameObject, new Vector2(i, j), Quaternion.identity);
                GridPoint gp = next_point.GetComponent<GridPoint>();
                gp.x = i;
                gp.y = j;
                next_point.transform.parent = transform;
            }
        }
    }
    public void Clear(){
        // The children are copied to a list first, so destroying them doesn't change the transform
        // while it is being enumerated.
        foreach(Transform child in transform.Cast<Transform>().ToList()){
            DestroyImmediate(child.gameObject);
        }
    }
    public void DeleteAllElements(){
        foreach(var element in FindObjectsOfType<Element>()){
            DestroyImmediate(element.gameObject);
        }
    }
}
