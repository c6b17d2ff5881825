/*
 * Lets the player drag a fruit sprite with the mouse. Pressing lifts and enlarges it, dragging
 * moves it and slowly spins it, and releasing has two outcomes. If HSFruitsEnter reports the fruit
 * inside, it is fed. Otherwise it is dropped back and its position and angle are stored. Fed
 * fruits are marked in PlayerPrefs under the object name and deactivated, while dropped fruits are
 * written to es2data and saved through ES2.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragAndDropFruits : MonoBehaviour
{
    public HSFruitsEnter HSFruitsEnter;
    public Camera Camera;
    Vector3 screenPoint;
    Vector3 offset;
    SpriteRenderer SpriteRenderer;
    Transform shadow;
    public Color FruitDefaultColor;
    Vector3 temp;
    readonly Vector3 ZoomScale = new Vector3(1.5f, 1.5f, 1f);
    readonly Vector3 NormalScale = new Vector3(1f, 1f, 1f);

    void Start()
    {
        // Child 0 must hold the SpriteRenderer and child 1 the shadow.
        SpriteRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        shadow = transform.GetChild(1);
    }

    void OnMouseDown()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            SpriteRenderer.sortingOrder = 3;
            SpriteRenderer.color = Color.white;
            shadow.gameObject.SetActive(false);
            screenPoint = Camera.WorldToScreenPoint(transform.position);
            transform.localScale = ZoomScale;
            // Offset between the fruit and the cursor's world point at the fruit's screen depth,
            // so the grabbed spot stays under the cursor while dragging.
            offset = transform.position - Camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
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
            // Each drag callback adds 0.6 degrees, so the fruit keeps turning while held.
            float RotZ = transform.localRotation.eulerAngles.z + 0.6f;
            temp.x = 0f;
            temp.y = 0f;
            temp.z = RotZ;
            transform.eulerAngles = temp;
        }
    }

    void OnMouseUp()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            if (HSFruitsEnter.inside)
            {
                DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.Chew();
                DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.RestrictTrigger = true;
                DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.ReenableTriggerFunc();
                HSFruitsEnter.inside = false;
                if (!DesiPlayerPrefs.Instance.es2data.TagExists("SFX"))
                {
                    DesiPlayerPrefs.Instance.UnifiedAudioSource.PlayOneShot(DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.Chew_SFX, 1);
                }
                DesiPlayerPrefs.Instance.HomeScreenEvlelorTouch.YumSpeech();
                // Marks this fruit as eaten under its full object name.
                PlayerPrefs.SetInt(gameObject.name, 1);
                gameObject.SetActive(false);
            }
            else
            {
                transform.localScale = NormalScale;
                SpriteRenderer.sortingOrder = 2;
                SpriteRenderer.color = FruitDefaultColor;
                shadow.gameObject.SetActive(true);
                // The name must contain ';'. With a name A;B, local position (1.234, -0.56) and Z
                // angle 359.6 this gives "B;1.2/-0.6,360". Invariant culture keeps '.' as the
                // decimal point, so it never clashes with the '/' and ',' separators.
                string FruitData = gameObject.name.Split(';')[1] + ";" + ((float)System.Math.Round(transform.localPosition.x, 1)).ToString(System.Globalization.CultureInfo.InvariantCulture) + "/" + ((float)System.Math.Round(transform.localPosition.y, 1)).ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + Mathf.RoundToInt(transform.localRotation.eulerAngles.z);
                // The part before ';' is the storage tag, both in es2data and in the ES2 save
                // path.
                DesiPlayerPrefs.Instance.es2data.Add(gameObject.name.Split(';')[0], FruitData);
                ES2.Save(FruitData, "P1.aob?tag=" + gameObject.name.Split(';')[0]);
            }
        }
    }
}
