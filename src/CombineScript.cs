/*
 * Merges this object's child meshes into one mesh, colours it by the turn count, and animates it
 * growing along one axis. The axis and direction come from MainScript.StretchSide: 0 and 1 for x,
 * 2 and 3 for y, 4 and 5 for z. Each frame, sf raises the scale on that axis and shrinks a
 * position offset, so the shape slides into its starting position as it reaches full size. The
 * public stretching flag stays true until sf is clamped to 1.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(GameObject))]
public class CombineScript : MonoBehaviour {
    public bool stretching = true;
    /// <summary>
    /// Scale factor along the stretch axis. It starts at 0.01 and grows by 0.05 each frame until
    /// clamped to 1.
    /// </summary>
    float sf = 1.0f / 100;
    public AudioSource extendSound;
    int side;
    Vector3 initPos;
    void Start()
    {
        if (PlayerVals.current.Sounds)
            extendSound.Play();
        // The side is read once here, so later changes to StretchSide don't affect a shape that is
        // already growing.
        side = MainScript.StretchSide;

        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();

        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        for (int i = 0; i < meshFilters.Length; i++)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            // The world matrix bakes each child's placement into the combined vertices.
            // Deactivating the children leaves only the merged mesh visible.
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
            meshFilters[i].gameObject.SetActive(false);
        }

        // A new Mesh is assigned first so CombineMeshes has an empty target.
        transform.GetComponent<MeshFilter>().mesh = new Mesh();

        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        transform.gameObject.SetActive(true);
        // The colour cycles through six values, for example turn 8 gives 8 % 6 = 2, which is
        // green.
        Color useColor = TurnColor(MainScript.Turns % 6);
        GetComponent<MeshRenderer>().material.color = useColor;
        initPos = transform.position;
        // Zero scale hides the shape until the first Update applies the stretch scale.
        transform.localScale = Vector3.zero;
        GetComponent<MeshRenderer>().enabled = true;
    }

    private Color TurnColor(int turn)
    {
        switch (turn)
        {
            case 0: return Color.blue;
            case 1: return Color.red;
            case 2: return Color.green;
            case 3: return Color.cyan;
            case 4: return Color.magenta;
            case 5: return Color.yellow;
        }
        // This is reached only when Turns is negative, because the remainder is then negative and
        // matches no case.
        return Color.blue;
    }

    void Update()
    {
        // The offset is 1 - sf, for example sf 0.51 gives 0.49. Sides 0, 2 and 4 start displaced
        // toward the negative axis, and sides 1, 3 and 5 toward the positive axis.
        float maxSF = 1.0f - sf;
        if (side == 0)
        {
            transform.localScale = new Vector3(sf, 1.0f, 1.0f);
            transform.position = new Vector3(initPos.x - maxSF, initPos.y, initPos.z);
        }
        if (side == 1)
        {
            transform.localScale = new Vector3(sf, 1.0f, 1.0f);
            transform.position = new Vector3(initPos.x + maxSF, initPos.y, initPos.z);
        }
        if (side == 2)
        {
            transform.localScale = new Vector3(1.0f, sf, 1.0f);
            transform.position = new Vector3(initPos.x, initPos.y - maxSF, initPos.z);
        }
        if (side == 3)
        {
            transform.localScale = new Vector3(1.0f, sf, 1.0f);
            transform.position = new Vector3(initPos.x, initPos.y + maxSF, initPos.z);
        }
        if (side == 4)
        {
            transform.localScale = new Vector3(1.0f, 1.0f, sf);
            transform.position = new Vector3(initPos.x, initPos.y, initPos.z - maxSF);
        }
        if (side == 5)
        {
            transform.localScale = new Vector3(1.0f, 1.0f, sf);
            transform.position = new Vector3(initPos.x, initPos.y, initPos.z + maxSF);
        }
        // Growth is per frame, not per second. From 0.01 it passes 1 after 20 steps, at 1.01, and
        // that value is drawn for one frame before the clamp.
        if (sf < 1.0f)
        {
            sf += 1.0f / 20;
        }
        else
        {
            sf = 1.0f; stretching = false;
        }

    }


}
