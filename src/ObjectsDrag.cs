  /*
   * Lets the player drag a sprite with the mouse, unless the pointer is over UI. On press, the
   * sprite is enlarged and mirrored, drawn on top, and plays a sound. While dragging, it follows
   * the pointer and spins slowly. Releasing the mouse restores its size and sorting and plays a
   * second sound.
   */
  using UnityEngine;
using UnityEngine.EventSystems;
using ES2Types;
using TMPro;

public class ObjectsDrag : MonoBehaviour
{
    public Camera Camera;
    Vector3 screenPoint;
    private Vector3 offset;

    SpriteRenderer SpriteRenderer;

    public AudioClip Duck_1;
    public AudioClip Duck_2;

    /// <summary>
    /// The negative X scale mirrors the sprite horizontally while it is held.
    /// </summary>
    Vector3 ZoomScale = new Vector3(-1.4f,1.4f,1f);
    Vector3 NormalScale;

    Vector3 temp;

    void Start()
    {
        SpriteRenderer = GetComponent<SpriteRenderer>();

        NormalScale = transform.localScale;
    }

    void OnMouseDown()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            SpriteRenderer.sortingOrder = 5;

            SpriteRenderer.color = Color.white;
            screenPoint = Camera.WorldToScreenPoint(transform.position);

            transform.localScale = ZoomScale;

            // Stores the gap between the object and the pointer at the object's depth, so the grab
            // point stays under the cursor.
            offset = transform.position - Camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));

            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
            {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(Duck_1, .8f);
            }
        }
    }

    void OnMouseDrag()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            temp.x = Input.mousePosition.x;
            temp.y = Input.mousePosition.y;
            temp.z = screenPoint.z;

            transform.position = Camera.ScreenToWorldPoint(temp) + offset;

            // Adds 0.6 degrees of Z rotation for each drag frame, so the spin speed depends on the
            // frame rate.
            var Rotz = transform.localRotation.eulerAngles.z + .6f;


            temp.x = 0f;
            temp.y = 0f;
            temp.z = Rotz;

            transform.eulerAngles = temp;
        }
    }

    void OnMouseUp()
    {
        // Scale and sorting are restored even over UI, but the drop sound plays only off UI.
        transform.localScale = NormalScale;
        SpriteRenderer.sortingOrder = -1;
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
            {
                DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(Duck_2, .8f);
            }
        }
    }
}
