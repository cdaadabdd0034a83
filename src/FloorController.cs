using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorController : MonoBehaviour
{
    private Collider2D floorCollider;

    // Start is called before the first frame update
    void Start()
    {
        floorCollider = GetComponent<Collider2D>();
    }

    // Sent by PlayerController after it changes the floor material's friction. The collider takes a
    // material's friction only when the material is handed to it, so it is handed over again.
    public void refreshMaterial()
    {
        floorCollider.sharedMaterial = floorCollider.sharedMaterial;
    }
}
