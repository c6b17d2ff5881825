/*
 * Scrolls this mesh's first material texture sideways at a steady rate: the x offset is -Time.time
 * times scrollSpeedx, so -0.18 gives +1.8 after ten seconds.
 */
using UnityEngine;

public class TILESCROLL : MonoBehaviour
{
    public float scrollSpeedx = -0.18f;
    public float offsety;
    public float offsetx;

    private Renderer rend;
    private Vector2 textureOffset;

    void Awake()
    {
        rend = GetComponent<MeshRenderer>();
        textureOffset.y = 0;
    }
    void Update()
    {
        offsetx = Time.time * scrollSpeedx;
        textureOffset.x = -offsetx;
        rend.materials[0].mainTextureOffset = textureOffset;
    }
}
